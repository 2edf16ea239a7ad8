using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scene built as the example builds it, started, and driven with the example's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameController controller;
    protected readonly List<string> log = new List<string>();
    protected readonly List<string> errors = new List<string>();

    protected GameTest()
    {
        PlayFabStandIn.Reset();
        UnityPurchasing.PurchasesArePaid = false;
        Application.logMessageReceived += OnLog;
        Restart();
    }

    protected Game game => controller.game;
    protected Play play => game.level.play;
    protected PlayFabStandIn.Account account => PlayFabStandIn.LoggedIn;
    protected PlayerData savedData => JsonUtility.FromJson<PlayerData>(account.Data[PlayerData.PlayerDataKey]);
    protected BallController ball => controller.levelController.ballController;

    /// <summary>Starts the game anew on the same device and server: a new session.</summary>
    protected void Restart()
    {
        UnityEngine.Random.InitState(7);
        // The game's static systems carry over between plays; each test starts them afresh.
        VerticalFallSystem.Reset();
        SpeedBonusSystem.countdown = GoldenHelmetBonusSystem.countdown = 0;
        controller = SceneBuilder.Build();
        Engine.Frame();
    }

    private void OnLog(string message, string stackTrace, LogType type)
    {
        log.Add(message);
        if (type == LogType.Exception && !message.Contains("Google Games") && !message.Contains("network is unavailable")) errors.Add(message + "\n" + stackTrace);
    }

    protected string Do(params string[] lines) => string.Concat(lines.Select(line => Host.Command(controller, line)));

    protected string Screen() => Host.Screen(controller);

    protected void AssertState<T>() => Assert.IsType<T>(controller.CurrentState);

    /// <summary>Logs in, passes the privacy pop-up of a first session and reaches the main menu.</summary>
    protected void ToMainMenu()
    {
        Do("wait 3");
        if (controller.viewController.popUpController.IsActive) Do("click yesButton", "wait 0.5");
        AssertState<GameStates.MainMenuState>();
    }

    /// <summary>Starts a level from the main menu and fires the ball into the cannon above.</summary>
    protected void PlayFirstCannon()
    {
        Do("click playButton", "wait 0.6", "tap", "wait 0.6");
        Assert.Equal(1, controller.levelController.ActiveCannonController.cannon.index);
    }

    /// <summary>Lets the lost ball's continue countdown run out to the game over.</summary>
    protected void LoseToGameOver()
    {
        for (int i = 0; i < 30 && !(controller.CurrentState is GameStates.GameOverState); i++) Do("wait 1");
        AssertState<GameStates.GameOverState>();
    }

    /// <summary>Takes the collectables, and the cannons above a height, out of the tower.</summary>
    protected void ClearAbove(float height)
    {
        controller.levelController.rowsController.collectablesController.Hide();
        foreach (var cannon in Host.Find<CannonController>("").Where(c => c.cannon.yPosition > height)) cannon.ToDisableState();
    }

    protected CollectableController Place(CollectableType type, Vector3 position)
    {
        var collectable = controller.levelController.rowsController.collectablesController.GetPoolByCollectableType(type)
            .PopObject().GetComponent<CollectableController>();
        collectable.Show(play, position);
        return collectable;
    }

    protected T Find<T>(string name) where T : Component => Host.Find<T>(name).Single();

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Engine.Clear();
        Assert.True(errors.Count == 0, string.Join("\n", errors));
    }
}
