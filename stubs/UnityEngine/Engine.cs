// Stand-in for the Unity player loop, driven by the host (the example, the tests) in simulated
// time: Awake, OnEnable/OnDisable, Start, FixedUpdate and physics at a fixed step, Update,
// coroutines, tweens and LateUpdate, plus Time and Input. It runs as fast as it can.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static float fixedTimeLeft;
        internal static int frameCount;

        /// <summary>Every live GameObject, for the host to search and print.</summary>
        public static IEnumerable<GameObject> GameObjects => Scene.ToList();

        /// <summary>Destroys every object and resets time, so a new scene can be built.</summary>
        public static void Clear()
        {
            Scene.Where(g => g.transform.parent == null).ToList().ForEach(Object.Destroy);
            coroutines.Clear();
            DG.Tweening.DOTween.KillAll();
            Time.time = Time.unscaledTime = 0;
            Time.timeScale = 1;
            fixedTimeLeft = 0;
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                SendMessage(behaviour, "Start");
            }
            for (fixedTimeLeft += Time.deltaTime; fixedTimeLeft >= Time.fixedDeltaTime; fixedTimeLeft -= Time.fixedDeltaTime)
            {
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }
            Broadcast("Update");
            foreach (var coroutine in coroutines.ToList())
            {
                if (!coroutine.stopped && coroutine.resumeFrame <= frameCount && coroutine.resumeAt <= Time.time) Step(coroutine);
            }
            coroutines.RemoveAll(c => c.stopped);
            DG.Tweening.DOTween.Update(Time.deltaTime);
            Broadcast("LateUpdate");
            Input.keysDown.Clear();
        }

        /// <summary>Presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.keysDown.Add(key);

        private static IEnumerable<MonoBehaviour> Behaviours() =>
            Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        private static void Broadcast(string message)
        {
            foreach (var behaviour in Behaviours())
            {
                if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy) SendMessage(behaviour, message);
            }
        }

        internal static void Activate(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                SendMessage(behaviour, "Awake");
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy) SendMessage(behaviour, "OnEnable");
        }

        internal static void Deactivate(MonoBehaviour behaviour)
        {
            coroutines.Where(c => c.owner == behaviour).ToList().ForEach(c => c.stopped = true);
            if (behaviour.enabled && behaviour.awoken) SendMessage(behaviour, "OnDisable");
        }

        internal static void Step(Coroutine coroutine)
        {
            if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy)
            {
                coroutine.stopped = true;
                return;
            }
            if (!coroutine.routine.MoveNext())
            {
                coroutine.stopped = true;
                return;
            }
            coroutine.resumeFrame = frameCount + 1;
            // Any other yielded value, such as a nested IEnumerator or a Coroutine, waits just one
            // frame here, while Unity waits for a nested coroutine to finish.
            coroutine.resumeAt = coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds - 1e-4f : 0;
        }

        /// <summary>Calls a message method by name, private ones too, with or without its parameter.</summary>
        public static void SendMessage(Component component, string message, object argument = null)
        {
            var key = (component.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = component.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                }
                messages[key] = method;
            }
            if (method == null) return;
            try
            {
                // A message method that is an iterator, such as IEnumerator Start, only builds its
                // enumerator here, so its body never runs, while Unity starts such a Start as a
                // coroutine.
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void SendMessageToObject(GameObject gameObject, string message, object argument)
        {
            foreach (var component in gameObject.components.OfType<MonoBehaviour>().ToList()) SendMessage(component, message, argument);
        }
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
