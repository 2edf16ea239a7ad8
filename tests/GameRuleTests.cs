/*
 * Checks the rules beneath the screens by calling the state machines and the achievement,
 * game-over, store and service systems directly. Some tests run on Player, Play and Game objects
 * built by hand, and others on the scene GameTest builds, reached through ToMainMenu and then
 * driven with Do commands. Service results are read on the line right after Then or Catch, so
 * these tests expect each promise to settle before its call returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameStates;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules under the menus, the game over, the store and the services.</summary>
public class GameRuleTests : GameTest
{
    /// <summary>
    /// Records each Enter and Exit, tagged with the concrete subclass name, into one list shared by
    /// every state of a test, so their order can be compared.
    /// </summary>
    private class Counting : State
    {
        public readonly List<string> calls;
        public Counting(List<string> calls) { this.calls = calls; }
        public override void Enter() { calls.Add("enter " + GetType().Name); }
        public override void Exit() { calls.Add("exit " + GetType().Name); }
    }

    /// <summary>
    /// First and Second exist only so the machine has two registered states it can tell apart by
    /// type.
    /// </summary>
    private class First : Counting { public First(List<string> calls) : base(calls) { } }
    private class Second : Counting { public Second(List<string> calls) : base(calls) { } }

    /// <summary>
    /// Empty components that give the MonoBehaviour machine two distinct types to add to its
    /// GameObject.
    /// </summary>
    private class FirstState : MonoBehaviourState { }
    private class SecondState : MonoBehaviourState { }

    [Fact]
    public void StateMachinesChangeAndReturn()
    {
        var calls = new List<string>();
        var machine = new StateMachine();
        machine.Register(new First(calls));
        machine.Register(new Second(calls));
        // First is entered with no exit before it, since nothing was current. Return later exits
        // Second and re-enters First, which gives the five entries checked below.
        machine.ChangeState<First>();
        machine.ChangeState<Second>();
        machine.Return();
        Assert.IsType<First>(machine.CurrentState);
        Assert.Equal(new[] { "enter First", "exit First", "enter Second", "exit Second", "enter First" }, calls);
        // State itself was never registered, so the test expects the current state to become null
        // rather than stay on First.
        machine.ChangeState<State>();
        Assert.Null(machine.CurrentState);

        var holder = new GameObject("holder").AddComponent<MonoBehaviourStateMachine>();
        holder.ChangeState<FirstState>();
        holder.ChangeState<SecondState>();
        // Changing back to FirstState must reuse the component that is already there;
        // Assert.Single checks that no second FirstState was added.
        holder.ChangeState<FirstState>();
        Assert.Single(holder.GetComponents<FirstState>());
        // Return goes to the state before the last change, SecondState, not to the first state
        // entered.
        holder.Return();
        Assert.IsType<SecondState>(holder.CurrentState);
    }

    [Fact]
    public void AchievementsKeepOneActiveGoalAType()
    {
        ToMainMenu();
        var achievements = SingletonMonoBehaviour<AchievementsSystem>.Instance;
        // Each active goal has a different type. score_100 stays out until score_10 is recorded,
        // so goals of one type unlock one after another.
        var active = achievements.ActiveAchievements;
        Assert.Equal(Config.Instance.maxActiveAchievements, active.Count);
        Assert.Equal(active.Count, active.Select(a => a.type).Distinct().Count());
        Assert.Contains(active, a => a.id == "score_10");
        Assert.DoesNotContain(active, a => a.id == "score_100");
        Assert.Equal(0, achievements.Progress);

        game.player.data.SetAchievementData("score_10");
        Assert.Contains(achievements.ActiveAchievements, a => a.id == "score_100");
        Assert.Equal(10, achievements.Progress);
        // A chest count of 1 on the current play is enough for chest_1's condition to hold, while
        // key_1's stays false.
        game.level.play.data.chestCount = 1;
        Assert.True(achievements.achievements.Single(a => a.id == "chest_1").condition());
        Assert.False(achievements.achievements.Single(a => a.id == "key_1").condition());
        // Recording every achievement except key_1 and chest_1 leaves only those two active.
        achievements.achievements.Where(a => a.id != "key_1" && a.id != "chest_1").ToList().ForEach(a => game.player.data.SetAchievementData(a.id));
        Assert.Equal(2, achievements.ActiveAchievements.Count);
    }

    [Fact]
    public void TheGameOverSystemsGiveThePrizeAndKeepTheBest()
    {
        // The player starts as a device-ID user and is switched to Offline before the prize, so
        // the prize is applied to an offline player.
        var player = new Player { user = new User { state = UserState.DeviceID } };
        var play = new Play();
        play.Init(new Game { player = player });
        play.score.value = 2000;
        play.height.value = 25;
        play.currentWaveIndex = 2;
        play.data.unlockedAchievementsData.Add(new AchievementData());
        player.user.state = UserState.Offline;
        GameOverPrizeSystem.Apply(player, play);
        // The expected total is kept as a sum of four parts, 100 + 20 + 100 + 100 = 320 coins, for
        // a play with score 2000, height 25, wave index 2 and one unlocked achievement.
        Assert.Equal(100 + 2 * 10 + 100 + 100, player.coins.value);

        // A score equal to the stored statistic still counts; only a larger stored value, 2001,
        // refuses it.
        Assert.True(HighScoreSystem.CanApply(play.score, new Statistic(StatisticType.Score, 2000)));
        Assert.False(HighScoreSystem.CanApply(play.score, new Statistic(StatisticType.Score, 2001)));
        var game = new Game { player = player };
        game.level.play = play;
        Assert.True(GameOverPlayerDataSystem.CanApply(player, play));
        GameOverPlayerDataSystem.Apply(game);
        Assert.Equal(2000, player.data.highScore.value);
        Assert.Equal(25, player.data.maxHeight.value);
        // Once Apply has stored this play's score and height as the player's best, the same play
        // no longer qualifies.
        Assert.False(GameOverPlayerDataSystem.CanApply(player, play));
    }

    [Fact]
    public void GameOverAddsAnInterstitialEveryThirdPlayUnlessNoAds()
    {
        ToMainMenu();
        // Each pass plays one round from the main menu. Only the third return to the menu may have
        // logged an interstitial.
        for (int playCount = 1; playCount <= 3; playCount++)
        {
            Do("click playButton", "wait 0.6", "tap", "wait 0.2");
            // Removes the collectables and every cannon above height 0, so the fired ball is lost
            // and the round ends quickly.
            ClearAbove(0);
            LoseToGameOver();
            Do("click mainMenuButton");
            Assert.Equal(playCount == 3, log.Any(line => line.Contains("interstitial")));
        }
        // The play count is set to 6 before the play click and to 5 after it. Whatever the count,
        // noAds must keep the number of interstitial log lines at one.
        game.player.data.noAds = true;
        game.session.playCount = 6;
        Do("click playButton", "wait 0.6");
        game.session.playCount = 5;
        Do("tap", "wait 0.2");
        ClearAbove(0);
        LoseToGameOver();
        Do("click mainMenuButton");
        Assert.Single(log, line => line.Contains("interstitial"));
    }

    [Fact]
    public void GameOverOffersToRateFromTheThirdSessionAndAnAffordableSkin()
    {
        ToMainMenu();
        // A session count of 3 and 2000 coins, set on both the client and the server account, are
        // what the test expects to bring up the rate-us panel and a skin notification at game
        // over.
        game.player.data.sessionCount = 3;
        game.player.coins.value = 2000;
        account.VirtualCurrency["CO"] = 2000;
        Do("click playButton", "wait 0.6", "tap", "wait 0.2");
        ClearAbove(0);
        LoseToGameOver();
        Assert.True(controller.viewController.rateUsPanelController.IsActive);
        // Host.Find can return several transforms with this name; at least one of them must be
        // active.
        Assert.Contains(Host.Find<Transform>("skinNotificationPanel"), t => t.gameObject.activeSelf);
        Do("click rateUsPanelController/yesButton");
        Assert.True(savedData.hasRatedUs);
    }

    [Fact]
    public void OfflineTheGameOverHidesTheOnlineButtonsAndKeepsTheCoins()
    {
        // With the network off at launch, the player is already offline before the first play.
        Do("network off", "wait 3", "click playButton", "wait 0.6", "tap", "wait 0.2");
        ClearAbove(0);
        LoseToGameOver();
        var screen = Screen();
        Assert.DoesNotContain("leaderboardButton", screen);
        Assert.DoesNotContain("storeButton", screen);
        // Even offline, the game over records the score of 3 as the high score and adds 100 coins.
        Assert.Equal(3, game.player.highScore.value);
        Assert.Equal(100, game.player.coins.value);
        // Logs in from settings with the network back on, passes the privacy pop-up and plays
        // again, so the online buttons can be checked at the next game over.
        Do("click mainMenuButton", "click settingsButton", "network on", "click loginButton", "wait 3", "click yesButton", "click playButton", "wait 0.6", "tap", "wait 0.2");
        Assert.False(game.player.IsOffline);
        ClearAbove(0);
        LoseToGameOver();
        Assert.Contains("storeButton", Screen());
    }

    [Fact]
    public void TheStoreStaysInTheCatalogAndRefusesAnUnlockWithoutCoins()
    {
        ToMainMenu();
        Do("click storeButton", "swipe right");
        Assert.Contains("nameText: \"Classic\"", Screen());
        // This StoreState shares the controller with the store on screen, so its selection changes
        // what Screen reports.
        var store = new StoreState(controller);
        // Sets the private current skin to Skin005 by reflection, so one step right reaches Crown
        // without browsing.
        typeof(StoreState).GetField("currentSkinID", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(store, SkinID.Skin005);
        store.SelectSkin(Direction.Right);
        Assert.Contains("nameText: \"Crown\"", Screen());
        // The player has no coins, so the unlock must fail: no item is added, no loader shows, and
        // "Insufficient funds" appears in the log.
        store.OnUnlockButtonClickEvent(null, null);
        Assert.DoesNotContain(account.Inventory, item => item.ItemId == "Skin005");
        Assert.Equal(0, game.player.coins.value);
        Assert.False(controller.viewController.loaderController.IsActive);
        Assert.Contains(log, line => line.Contains("Insufficient funds"));
        // The failed purchase logs an exception; clearing errors stops Dispose from failing the
        // test on it.
        errors.Clear();
    }

    [Fact]
    public void TheServicesMapTheServerAndRejectItsErrors()
    {
        ToMainMenu();
        Game loggedIn = null;
        // The game mapped from the login carries the publisher data, the PlayFab id, the single
        // free skin and a first session.
        LoginService.PlayFabCustomIDLogin().Then(g => loggedIn = g);
        Assert.Equal(3, loggedIn.publisherData.promoData.sessionCountForRateUs);
        Assert.Equal(account.PlayFabId, loggedIn.player.user.playFabId);
        Assert.Equal("Skin001", loggedIn.player.inventory.skins.Single().id);
        Assert.Equal(1, loggedIn.player.data.sessionCount);

        Exception error = null;
        // A price of 5 fails as "Wrong price". A price of 100 passes that check and then fails on
        // the balance.
        InventoryService.PurchaseItem("Skin002", CurrencyCode.CO, 5).Catch(e => error = e);
        Assert.Contains("Wrong price", error.Message);
        InventoryService.PurchaseItem("Skin002", CurrencyCode.CO, 100).Catch(e => error = e);
        Assert.Contains("Insufficient funds", error.Message);

        game.player.highScore.value = 300;
        // Submitting 300 places the player second, between the server's entries of 420 and 260, in
        // the top 3 fetched.
        HighScoreSystem.Apply(game.player, game.player.highScore);
        Leaderboard leaderboard = null;
        LeaderboardsService.GetLeaderboard(game.player.highScore, 3).Then(l => leaderboard = l);
        Assert.Equal(new[] { 420f, 300f, 260f }, leaderboard.entries.Select(e => e.value));
        // Leaderboard positions start at zero.
        Assert.Equal(new[] { 0, 1, 2 }, leaderboard.entries.Select(e => e.position));
        Assert.Equal("KOFI", leaderboard.entries[2].DisplayName);

        // With the network down, SetPlayerData must reject rather than resolve, and its message
        // must mention the network.
        PlayFabStandIn.NetworkAvailable = false;
        error = null;
        bool resolved = false;
        PlayerDataService.SetPlayerData(game.player.data).Then(() => resolved = true).Catch(e => error = e);
        Assert.False(resolved);
        Assert.Contains("network", error.Message);
    }
}
