// The host's part: starts the game in the scene that Unity would load, runs the player loop in
// simulated time and turns typed lines into touches, clicks, the back key and time, printing the
// log and, on request, the screen as text. See README.md for the commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PlayFab;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    private static bool quit;

    public static int Main(string[] args)
    {
        int seedIndex = Array.IndexOf(args, "--seed");
        if (seedIndex >= 0 && seedIndex + 1 < args.Length) UnityEngine.Random.InitState(int.Parse(args[seedIndex + 1]));
        Application.quitting += () => quit = true;
        var game = SceneBuilder.Build();
        Engine.Frame();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            if (string.IsNullOrWhiteSpace(line) || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                Console.Write(Host.Command(game, line.Trim()));
            }
            catch (Exception e)
            {
                // As the event system does, an exception in a handler is logged and the game goes on.
                Debug.LogException(e);
            }
        }
        return 0;
    }
}

/// <summary>The commands a player types, turned into input for the game; each returns what to print.</summary>
public static class Host
{
    private static readonly Vector2 ScreenCentre = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);

    public static string Command(GameController game, string line)
    {
        var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : "";
        string result = "";
        switch (words[0])
        {
            case "tap":
                InputPanel().OnPointerDown(new PointerEventData { position = ScreenCentre, pressPosition = ScreenCentre });
                break;
            case "swipe" when argument == "left" || argument == "right":
                var end = ScreenCentre + new Vector2(argument == "left" ? -300 : 300, 0);
                var data = new PointerEventData { pressPosition = ScreenCentre, position = end };
                InputPanel().OnDrag(data);
                InputPanel().OnEndDrag(data);
                break;
            case "click":
                result = Click(line.Substring(5).Trim());
                break;
            case "type" when words.Length >= 2:
                var fields = Find<InputField>(argument);
                if (fields.Count == 1) fields[0].text = words.Length == 3 ? words[2] : ""; else result = Candidates(argument, fields);
                break;
            case "back":
                Engine.PressKey(KeyCode.Escape);
                break;
            case "wait" when float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float seconds):
                Engine.Run(seconds);
                return "";
            case "screen":
                return Screen(game);
            case "network" when argument == "off" || argument == "on":
                PlayFabStandIn.NetworkAvailable = argument == "on";
                return $"network {argument}\n";
            default:
                return "commands: tap | swipe left|right | click NAME | type NAME [TEXT] | back | wait SECONDS | screen | network off|on\n";
        }
        Engine.Frame();
        return result;
    }

    private static InputPanelController InputPanel() => UnityEngine.Object.FindObjectOfType<InputPanelController>();

    /// <summary>Clicks the button named so; "NAME N" clicks the N-th of several.</summary>
    private static string Click(string name)
    {
        var parts = name.Split(' ');
        int index = parts.Length == 2 && int.TryParse(parts[1], out int n) ? n : 0;
        if (index > 0) name = parts[0];
        var buttons = Find<Button>(name).Where(b => b.interactable).ToList();
        if (index > 0 && index <= buttons.Count) buttons = new List<Button> { buttons[index - 1] };
        if (buttons.Count != 1) return Candidates(name, buttons);
        buttons[0].onClick.Invoke();
        return "";
    }

    private static string Candidates<T>(string name, List<T> found) where T : Component
    {
        var candidates = found.Any() ? found : Find<T>("");
        return $"{(found.Any() ? "ambiguous" : "no active")} {typeof(T).Name.ToLower()} '{name}'; candidates: {string.Join(", ", candidates.Select((c, i) => $"{i + 1}. {Path(c.transform)}"))}\n";
    }

    /// <summary>The active components whose object name or path ends in name.</summary>
    public static List<T> Find<T>(string name) where T : Component =>
        Engine.GameObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null)
            .Where(c => name == "" || c.name.Equals(name, StringComparison.OrdinalIgnoreCase) || Path(c.transform).EndsWith("/" + name, StringComparison.OrdinalIgnoreCase))
            .ToList();

    private static string Path(Transform t) => t.parent == null || t.parent.name == "Scene" ? t.name : Path(t.parent) + "/" + t.name;

    /// <summary>The stand-in for the display: each active screen and panel with its texts and buttons, and the level.</summary>
    public static string Screen(GameController game)
    {
        var text = new StringBuilder($"== screen at {Time.time:F1}s, state {game.CurrentState?.GetType().Name ?? "none"} ==\n");
        foreach (Transform screen in Children(game.viewController.transform).Where(t => t.gameObject.activeInHierarchy && t.name != "inputPanel" && t.GetComponent<BaseMonoBehaviour>()?.IsActive != false))
        {
            var texts = screen.GetComponentsInChildren<Text>().Select(t => (t.transform, t.text))
                .Concat(screen.GetComponentsInChildren<TextMeshProUGUI>().Select(t => (t.transform, t.text)))
                .Where(t => !string.IsNullOrEmpty(t.text) && t.transform.parent.parent.GetComponent<Button>() == null)
                .Select(t => $"{Label(t.transform, screen)}: \"{t.text}\"");
            var buttons = screen.GetComponentsInChildren<Button>().Where(b => b.interactable)
                .Select(b => b.name + (b.GetComponentInChildren<Text>() is Text label && label.text != b.name ? $" \"{label.text}\"" : ""));
            text.Append($"[{screen.name}] {string.Join(" | ", texts)}\n    buttons: {string.Join(", ", buttons)}\n");
        }
        var level = game.levelController;
        if (game.viewController.levelScreenController.IsActive)
        {
            var play = game.game.level.play;
            var camera = CameraController.Instance;
            text.Append($"[level] score {play.score.value} | height {play.height.value} | coins {play.coins.value} | keys {play.keys} | ball {play.CurrentBallState}"
                + (level.ballController.IsActive ? $" at {level.ballController.Position}" : " in a cannon") + "\n");
            foreach (var cannon in Find<CannonController>("").Where(c => camera.IsVisible(c.transform.position)).OrderBy(c => c.transform.position.y))
            {
                text.Append($"    cannon #{cannon.cannon.index} {cannon.cannon.cannonType} at {cannon.transform.position}{(cannon.IsActive ? " holding the ball" : "")}\n");
            }
            foreach (var collectable in Find<CollectableController>("").Where(c => camera.IsVisible(c.transform.position)))
            {
                text.Append($"    {collectable.type} at {collectable.transform.position}\n");
            }
        }
        return text.ToString();
    }

    /// <summary>The path below the screen, without the panel that each text stands on.</summary>
    private static string Label(Transform t, Transform screen)
    {
        var names = new List<string>();
        for (; t != screen; t = t.parent) names.Insert(0, t.name);
        return string.Join("/", names.Where((n, i) => i + 1 >= names.Count || names[i + 1] + "Panel" != n));
    }

    private static IEnumerable<Transform> Children(Transform parent) => Enumerable.Range(0, parent.childCount).Select(parent.GetChild);
}
