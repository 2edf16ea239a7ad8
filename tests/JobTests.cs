/*
 * Plays each job of the game end to end through the commands a user would give: clicks, taps,
 * swipes, the back key, waits and network switches, all passed to Do. Results are checked through
 * Screen, the log, the controller state and the saved server account. Restart fixes the random
 * seed to 7, so layouts and outcomes repeat from run to run. A Restart inside a test keeps the
 * server account, which lets one test span several sessions. Tests that change the shared Config
 * restore it in a finally block.
 */
using System.Linq;
using GameStates;
using PlayFab;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job, played through the example's commands.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void StartLogsInBuysTheFreeSkinAndCountsTheSession()
    {
        // A first session stops in InitState on the privacy pop-up. Accepting it reaches the menu,
        // saves the accepted privacy and the first session, and grants the free Skin001.
        Do("wait 3");
        AssertState<InitState>();
        Assert.Contains("yesButton \"CONTINUE\"", Screen());
        Do("click yesButton", "wait 0.5");
        AssertState<MainMenuState>();
        Assert.Equal("Skin001", account.Inventory.Single().ItemId);
        Assert.Equal(1, savedData.sessionCount);
        Assert.True(savedData.hasAcceptedPrivacy);
        Assert.Contains("[ads] banner shown", log);

        // In the second session privacy is already accepted, so the menu opens at once and no
        // interstitial is shown yet.
        Restart();
        Do("wait 3");
        AssertState<MainMenuState>();
        Assert.DoesNotContain(log, line => line.Contains("interstitial"));

        // In the third session the saved count reaches 3, and an interstitial is logged on the way
        // to the menu.
        Restart();
        Do("wait 3");
        Assert.Equal(3, savedData.sessionCount);
        Assert.Contains(log, line => line.Contains("interstitial"));
        AssertState<MainMenuState>();
    }

    [Fact]
    public void WithoutNetworkTheGameGoesOfflineAndTryToConnectLogsInAgain()
    {
        // Login fails without a network, yet the menu still opens with the player offline.
        Do("network off", "wait 3");
        AssertState<MainMenuState>();
        Assert.True(game.player.IsOffline);
        Do("click leaderboardButton");
        Assert.Contains("You need internet to do that!", Screen());
        // Turning the network on and pressing yes logs in again, and the privacy pop-up of a first
        // session follows.
        Do("network on", "click yesButton", "wait 3");
        Assert.False(game.player.IsOffline);
        Assert.Contains("yesButton \"CONTINUE\"", Screen());

        var catalogVersion = Config.Instance.catalogVersion;
        // A catalog version the server does not know makes the login fall back to offline, which
        // hides the store button.
        Config.Instance.catalogVersion = "Missing";
        // Config.Instance is shared by every test, so the finally block restores the version even
        // when an assertion fails.
        try
        {
            Restart();
            Do("wait 3");
            AssertState<MainMenuState>();
            Assert.True(game.player.IsOffline);
            Assert.DoesNotContain("storeButton", Screen());
        }
        finally
        {
            Config.Instance.catalogVersion = catalogVersion;
        }
        // The failed catalog login logs exceptions that would otherwise fail the test in Dispose.
        errors.Clear();
    }

    [Fact]
    public void OfflineLaunchModeSkipsLoginAndReachesPlay()
    {
        // Offline launch mode skips login, so one second is enough to reach the level.
        Config.Instance.launchMode = LaunchMode.Offline;
        try
        {
            Restart();
            Do("wait 1");
            AssertState<InitLevelState>();
            Do("tap", "wait 0.6");
            AssertState<PlayLevelState>();
            Assert.Equal(3, play.score.value);
            // No account logs in at all in this mode.
            Assert.Null(PlayFabStandIn.LoggedIn);
        }
        finally
        {
            Config.Instance.launchMode = LaunchMode.Online;
        }
    }

    [Fact]
    public void ALevelIsBuiltAndATapFiresTheBallFromTheLowestCannon()
    {
        ToMainMenu();
        Do("click playButton", "wait 0.6");
        AssertState<InitLevelState>();
        // A new level holds exactly the minimum number of rows, with the ball in cannon 0. The
        // achievements panel and the max-height marker are absent on a first play.
        Assert.Equal(Config.Instance.minActiveRows, game.level.rows.Count);
        Assert.Equal(0, controller.levelController.ActiveCannonController.cannon.index);
        Assert.False(controller.viewController.achievementsPanelController.IsActive);
        Assert.Empty(Host.Find<MaxHeightPanelController>(""));
        Do("tap");
        AssertState<PlayLevelState>();
        // The tap launches the ball upward at more than 10 units per second.
        Assert.True(ball.RB.velocity.y > 10);

        Do("wait 0.6");
        LoseToGameOver();
        // After a game over, playing again shows the goals panel and puts the max-height marker
        // half a cannon gap above the previous best height of 3.
        Do("click playButton", "wait 0.6");
        Assert.True(controller.viewController.achievementsPanelController.IsActive);
        Assert.Contains("goal0: \"Score 10 points\"", Screen());
        Assert.Equal(3 + Config.Instance.yDistanceBetweenCannons / 2, Host.Find<MaxHeightPanelController>("").Single().transform.position.y);
        Do("tap", "wait 0.6");
        // This play also lands in the next cannon and scores 3 again.
        Assert.Equal(3, play.score.value);
    }

    [Fact]
    public void LandingInACannonScoresRaisesTheCameraAndTheTowerMovesOn()
    {
        ToMainMenu();
        Do("click playButton", "wait 0.6");
        // The camera height is read before the tap so its rise after the landing can be checked.
        float cameraY = CameraController.Instance.transform.position.y;
        Do("tap", "wait 0.6");
        // The first landing adds 3 to both score and height.
        Assert.Equal(3, play.score.value);
        Assert.Equal(3, play.height.value);
        Assert.Contains(Host.Find<ScorePanelController>(""), panel => panel.isActive);
        Assert.True(CameraController.Instance.transform.position.y > cameraY);

        // Four seconds without a tap lose the ball and bring the continue offer. By then the
        // bottom row is inactive, more rows exist above, and the number of active rows is back at
        // the minimum.
        Do("wait 4");
        AssertState<ContinueState>();
        Assert.False(game.level.rows[0].isActive);
        Assert.True(game.level.rows.Count > Config.Instance.minActiveRows);
        Assert.Equal(Config.Instance.minActiveRows, game.level.ActiveRows.Count);
    }

    [Fact]
    public void CollectablesOnTheWayAreTakenAndAHelmetOnAnExtraLifeTurnsGold()
    {
        ToMainMenu();
        PlayFirstCannon();
        // A one-cannon row at height 6 puts a coin on the ball's path. The key at 4.8 and the
        // helmet at 5.6 lie on the same vertical line at x 0.
        var coinRow = new Row { yPosition = 6, collectableType = CollectableType.Coin, cannons = { new Cannon { xPosition = 0 } } };
        controller.levelController.rowsController.collectablesController.Spawn(coinRow);
        Place(CollectableType.Key, new Vector3(0, 4.8f, 0));
        Place(CollectableType.Helmet, new Vector3(0, 5.6f, 0));
        // 0.3 s is enough for the ball to pass all three.
        Do("tap", "wait 0.3");
        Assert.Equal(1, play.coins.value);
        Assert.Equal(1, play.keys);
        // The helmet is taken while the extra life is still held, so the ball turns Gold and the
        // music switches to the Golden clip.
        Assert.Equal(BallState.Gold, play.CurrentBallState);
        Assert.Equal("Golden", SingletonMonoBehaviour<AudioSystem>.Instance.GetAudioSourceByAudioLayer(AudioLayer.Music).clip.name);
        // The active icon must be the one under the key panel.
        Assert.Contains("keyPanelController/activeIcon", Host.Find<Image>("activeIcon").Select(i => i.transform.parent.name + "/activeIcon"));
    }

    [Fact]
    public void AVerticalFallHangsTheBallAndAWaveDivisorBreaksWithItsNotification()
    {
        ToMainMenu();
        PlayFirstCannon();
        // With no cannon above height 3, the ball rises, stops and falls straight down, which
        // counts as a vertical fall.
        ClearAbove(3);
        Do("tap", "wait 1.8");
        Assert.Contains("[audio] Player plays OnVerticalFall", log);
        // The ball hangs with zero velocity while the vertical-fall panel shows its text.
        Assert.Equal(Vector3.zero, ball.RB.velocity);
        Assert.Contains(Host.Find<VerticalFallPanelController>(""), p => p.GetComponentInChildren<Text>() != null);

        // Moves the ball by hand across the boundary between wave 1, which runs up to 30, and wave
        // 2, which starts at 31, with the camera placed just above it.
        ball.transform.position = new Vector3(0, 30, 0);
        CameraController.Instance.transform.position = new Vector3(0, 32, -10);
        // Each position gets its own 0.1 s step, so the game sees the ball go from 30 to 32.
        Do("wait 0.1");
        ball.transform.position = new Vector3(0, 32, 0);
        Do("wait 0.1");
        // Crossing the boundary breaks the comic strip's divisor and posts the wave-complete
        // notification once.
        Assert.True(controller.viewController.comicStripController.DivisorIsBroken);
        Assert.Single(controller.viewController.notificationPanelController.notifications, n => n.content == "WAVE 1 COMPLETE");
        // At height 60 the wave text reads WAVE 2 OF 10.
        play.height.value = 60;
        Do("wait 0.1");
        Assert.Equal("WAVE 2 OF 10", Engine.GameObjects.Single(g => g.name == "waveText").GetComponent<Text>().text);
        // Dropping back to 33 must not post the wave-complete notification a second time.
        play.height.value = 33;
        Do("wait 0.1");
        Assert.Single(controller.viewController.notificationPanelController.notifications, n => n.content == "WAVE 1 COMPLETE");

        var strip = controller.viewController.comicStripController;
        var divisor = (RectTransform)Engine.GameObjects.Single(g => g.name == "divisorPanel").transform;
        // Height 31 lies in wave 2. The divisor is placed for that wave at height 30 on two
        // screens of the same 9:16 shape.
        var secondWave = DataSystem.Instance.GetWaveSpawningDataByHeight(31);
        strip.ShowDivisor(secondWave, 30);
        var onTallScreen = divisor.anchoredPosition.y;
        (UnityEngine.Screen.width, UnityEngine.Screen.height) = (540, 960);
        strip.ShowDivisor(secondWave, 30);
        (UnityEngine.Screen.width, UnityEngine.Screen.height) = (1080, 1920);
        // 540x960 and 1080x1920 differ only in scale, so the divisor's anchored y must agree to
        // one decimal place.
        Assert.Equal(onTallScreen, divisor.anchoredPosition.y, 1);
    }

    [Fact]
    public void AnAchievementIsNotifiedAndRecordedInThePlayerData()
    {
        ToMainMenu();
        PlayFirstCannon();
        play.height.value = 9;
        Do("wait 0.3");
        // Reaching height 9 completes height_9: it is notified at once, written to the local
        // player data, and found on the server after the game over.
        Assert.Contains("contentText: \"REACH 9 M\"", Screen());
        Assert.NotNull(game.player.data.GetAchievementDataByID("height_9"));
        LoseToGameOver();
        Assert.NotNull(savedData.GetAchievementDataByID("height_9"));
    }

    [Fact]
    public void PauseStopsTheCameraAndLeadsBackToPlayOrToTheMenu()
    {
        ToMainMenu();
        PlayFirstCannon();
        // Pausing stops the camera, and continuing brings back its follow state.
        Do("click pauseButton");
        Assert.True(controller.viewController.pausePanelController.IsActive);
        Assert.IsType<CameraStates.StaticState>(CameraController.Instance.CurrentState);
        Do("click continueButton");
        Assert.False(controller.viewController.pausePanelController.IsActive);
        Assert.IsType<CameraStates.FollowState>(CameraController.Instance.CurrentState);
        // The back key opens the pause panel, as the pause button does.
        Do("back");
        Assert.True(controller.viewController.pausePanelController.IsActive);
        Do("click mainMenuButton");
        AssertState<MainMenuState>();
        Assert.False(controller.viewController.pausePanelController.IsActive);
        // Going to the menu closes both the pause panel and the level.
        Assert.False(controller.levelController.IsActive);
        // Pausing right after the tap, then clearing every cannon above -1, still lets the ball be
        // lost within 4 seconds. The continue offer then opens with the pause panel closed.
        Do("click playButton", "wait 0.6", "tap", "click pauseButton");
        ClearAbove(-1);
        Do("wait 4");
        AssertState<ContinueState>();
        Assert.False(controller.viewController.pausePanelController.IsActive);
    }

    [Fact]
    public void AnOnlineLossOffersAContinueFromTheLastCannonThenTimesOut()
    {
        ToMainMenu();
        PlayFirstCannon();
        // Without a tap the ball is lost and the continue offer appears.
        Do("wait 4");
        AssertState<ContinueState>();
        // Continuing puts the ball back in the last cannon reached, index 1, which is a Rotation
        // cannon.
        Do("click continueButton", "wait 0.3");
        AssertState<ContinueLevelState>();
        var cannon = controller.levelController.ActiveCannonController;
        Assert.Equal(1, cannon.cannon.index);
        Assert.Equal(CannonType.Rotation, cannon.cannon.cannonType);
        Do("tap");
        AssertState<PlayLevelState>();
        // Six seconds without a tap lose the ball again, and five more without answering the offer
        // end the play.
        Do("wait 6");
        AssertState<ContinueState>();
        Do("wait 5");
        AssertState<GameOverState>();
    }

    [Fact]
    public void GameOverSettlesScoreCoinsAndPlayerData()
    {
        ToMainMenu();
        // Sets 50 coins on both the player and the account so the totals below can be traced.
        game.player.coins.value = account.VirtualCurrency["CO"] = 50;
        PlayFirstCannon();
        ClearAbove(3);
        // Places a coin at height 4 on the ball's path into the cleared space above.
        Place(CollectableType.Coin, new Vector3(0, 4, 0));
        Do("tap", "wait 0.2");
        LoseToGameOver();
        Do("wait 3");
        Assert.Contains("scoreText: \"3\"", Screen());
        Assert.Equal(3, account.Statistics["Score"]);
        // 151 = 50 starting coins + 1 coin collected + 100 from the game over, the same on client
        // and server.
        Assert.Equal(151, game.player.coins.value);
        Assert.Equal(151, account.VirtualCurrency["CO"]);
        Assert.Equal(3, savedData.highScore.value);
        Assert.Equal(3, savedData.maxHeight.value);
        var best = Host.Find<TextAnimationBehaviour>("bestScoreText").Single().gameObject;
        // Steps 90 frames one at a time and records whether bestScoreText is showing. It must be
        // seen both hidden and shown, so it blinks.
        var shown = Enumerable.Range(0, 90).Select(_ => { Engine.Frame(); return best.activeSelf; }).ToList();
        Assert.Contains(false, shown);
        Assert.Contains(true, shown);
        while (best.activeSelf) Engine.Frame();
        Do("click mainMenuButton");
        // This is the first play of the session, so no interstitial is logged.
        Assert.DoesNotContain(log, line => line.Contains("interstitial"));
        // A best of 10 set by hand beats the next score of 3, so that game over shows 10 as the
        // best.
        game.player.data.highScore.value = 10;
        Do("click playButton", "wait 0.6", "tap", "wait 0.2");
        ClearAbove(0);
        LoseToGameOver();
        Assert.Contains("bestScoreText/text: \"10\"", Screen());
    }

    [Fact]
    public void TheLeaderboardShowsTheGuestAndARenamedPlayerKeepsASuffixedName()
    {
        ToMainMenu();
        PlayFirstCannon();
        LoseToGameOver();
        Do("click leaderboardButton", "wait 0.2");
        AssertState<LeaderboardState>();
        // A player who has not chosen a name is listed as guest.
        Assert.Contains("displayNameText: \"guest\"", Screen());
        // The edit command takes the player's entry index plus one.
        int row = game.leaderboard.entries.FindIndex(e => e.playFabID == account.PlayFabId) + 1;
        string name = account.DisplayName;
        // Confirming without typing keeps the old name.
        Do($"click editButton {row}", "click confirmButton");
        Assert.Equal(name, account.DisplayName);
        Do($"click editButton {row}", "type usernameInputField zed", "click confirmButton");
        // The typed name is uppercased and given a four-digit suffix of digits 0 to 8; the board
        // then shows it without the suffix.
        Assert.Matches("^ZED[0-8]{4}$", account.DisplayName);
        Do("click homeButton", "click leaderboardButton", "wait 0.2");
        Assert.Contains("displayNameText: \"ZED\"", Screen());
        // An empty name turns the player back into guest, with a new suffix.
        Do($"click editButton {row}", "type usernameInputField", "click confirmButton");
        Assert.Matches("^guest[0-8]{4}$", account.DisplayName);
    }

    [Fact]
    public void TheStoreBrowsesUnlocksAndSavesTheEquippedSkin()
    {
        ToMainMenu();
        PlayFirstCannon();
        LoseToGameOver();
        Do("click storeButton");
        // Browsing starts on Classic.
        Assert.Contains("nameText: \"Classic\"", Screen());
        Do("click leftButton", "click rightButton");
        Assert.Contains("nameText: \"Melon\"", Screen());
        // Unlocking Melon spends all of the coins.
        Do("click unlockButton");
        Assert.Contains(account.Inventory, item => item.ItemId == "Skin002");
        Assert.Equal(0, game.player.coins.value);
        Do("swipe left");
        Assert.Contains("nameText: \"Planet\"", Screen());
        // Planet cannot be bought with no coins left, so every unlock button is disabled.
        Assert.DoesNotContain(Host.Find<Button>("unlockButton"), b => b.interactable);
        Do("swipe left", "swipe left", "swipe left");
        Assert.Contains("nameText: \"Crown\"", Screen());
        // Swiping back to Melon and leaving saves Skin002 as the equipped skin.
        Do("swipe right", "swipe right", "swipe right", "click homeButton");
        Assert.Equal(SkinID.Skin002, savedData.skinID);
        // Play can be started from inside the store.
        Do("click storeButton", "click playButton");
        AssertState<InitLevelState>();
    }

    [Fact]
    public void SettingsApplyAndSaveTheTogglesResetProgressAndRate()
    {
        ToMainMenu();
        var audio = SingletonMonoBehaviour<AudioSystem>.Instance;
        // The off buttons mute the music and player layers at once; the saved toggles are checked
        // after the panel closes.
        Do("click settingsButton", "click sfxGroupController/offButton", "click musicGroupController/offButton");
        Assert.Equal(0, audio.GetAudioSourceByAudioLayer(AudioLayer.Music).volume);
        Assert.Equal(0, audio.GetAudioSourceByAudioLayer(AudioLayer.Player).volume);
        Do("click closeButton");
        Assert.False(savedData.settings.sfxAreActive);
        Assert.False(savedData.settings.musicIsActive);

        // The high score is set to 40 and the menu redrawn, so the reset has a visible value to
        // clear.
        game.player.data.highScore.value = 40;
        controller.viewController.mainMenuScreenController.Show(game);
        Do("click settingsButton", "click resetProgressButton");
        Assert.Equal(0, savedData.highScore.value);
        Assert.Contains("bestScoreText: \"0\"", Screen());
        // Rating opens the market page, records the rating, closes settings and removes the rate
        // button from later visits.
        Do("click rateUsButton");
        Assert.Contains(log, line => line.StartsWith("[application] open market://"));
        Assert.True(savedData.hasRatedUs);
        Assert.False(controller.viewController.settingsPanelController.IsActive);
        Do("click settingsButton");
        Assert.Empty(Host.Find<Button>("rateUsButton"));
    }

    [Fact]
    public void NoAdsIsRefusedUnpaidAndOncePaidHidesTheBannerAndTheButton()
    {
        ToMainMenu();
        // While purchases are unpaid, the store reports a failure and noAds stays false.
        Do("click noAdsButton");
        Assert.Contains(log, line => line.StartsWith("OnPurchaseFailed"));
        Assert.False(game.player.data.noAds);
        // Once purchases are paid, noAds is saved, the banner is hidden and the button disappears.
        UnityPurchasing.PurchasesArePaid = true;
        Do("click noAdsButton");
        Assert.True(savedData.noAds);
        Assert.Contains("[ads] banner hidden", log);
        Assert.Empty(Host.Find<Button>("noAdsButton"));
    }

    [Fact]
    public void TheBackKeyClosesSettingsThenThePopUpThenAsksToQuit()
    {
        // Application.quitting is static, so the handler is removed in the finally block.
        bool quit = false;
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        try
        {
            // During login the back key must not quit.
            Do("back", "wait 3");
            Assert.False(quit);
            ToMainMenu();
            // From the menu, back first closes settings and then asks to exit. Back again
            // dismisses that pop-up, and back followed by yes quits.
            Do("click settingsButton", "back");
            Assert.False(controller.viewController.settingsPanelController.IsActive);
            Do("back");
            Assert.Contains("Are you sure you want to exit?", Screen());
            Do("back");
            Assert.False(controller.viewController.popUpController.IsActive);
            Do("back", "click yesButton");
            Assert.True(quit);
            quit = false;
            // In the store the back key quits at once, with no pop-up.
            Do("click storeButton", "back");
            Assert.True(quit);
        }
        finally
        {
            Application.quitting -= onQuit;
        }
    }

    [Fact]
    public void TheServiceCallsWithNoCallerInTheGameWork()
    {
        ToMainMenu();
        PlayerData data = null;
        // Each of these calls settles inside the call, so its value can be checked on the next
        // line.
        PlayerDataService.GetPlayerData().Then(d => data = d);
        Assert.Equal(1, data.sessionCount);
        User user = null;
        UserService.GetUser(account.PlayFabId).Then(u => user = u);
        Assert.Equal(account.DisplayName, user.displayName);
        CatalogItem item = null;
        CatalogService.GetCatalogItem("Skin003").Then(i => item = i);
        Assert.Equal(300, item.price.value);
        Currency coins = null;
        // From an empty balance, adding 50 and then taking 20 leaves 30.
        CurrencyService.AddCurrency(CurrencyCode.CO, 50);
        CurrencyService.SubstractCurrency(CurrencyCode.CO, 20);
        CurrencyService.GetCurrency(CurrencyCode.CO).Then(c => coins = c);
        Assert.Equal(30, coins.value);
        PublisherData publisherData = null;
        PublisherDataService.GetPublisherData().Then(p => publisherData = p);
        Assert.Equal(3, publisherData.promoData.playCountForGameOverInterstitialAd);

        // StopTime slows the clock to 0.4, and it is back to about 1 within three seconds.
        controller.levelController.StopTime();
        Assert.Equal(0.4f, Time.timeScale);
        Do("wait 3");
        Assert.InRange(Time.timeScale, 0.999f, 1f);
    }
}
