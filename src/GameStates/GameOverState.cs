/*
 * Ends a play. On entry it hides the level screen, logs the play time and shows the online or
 * offline game-over screen. It then settles the high score, coins and player data, shows the
 * achievements unlocked this play, grants the prize and may offer a skin. Online players save the
 * high score and coins through services, while offline players only have the local values
 * overwritten. The screen's four buttons each log an event and then lead to the main menu, the
 * store, a new play or the leaderboard.
 */
using Firebase.Analytics;
using PlayFab.ClientModels;
using RSG;
using System;
using System.Linq;
using UnityEngine;
using PlayFab;

namespace GameStates
{
  public class GameOverState : BaseState
  {
    #region constructors
    public GameOverState(object parent) : base(parent)
    {

    }

    #endregion

    #region events handlers

    public void OnMainMenuButtonClickEvent(object sender, EventArgs e)
    {
      AnalyticsSystem.LogEvent("game_over_main_menu");

      gameController.ToMainMenuState();
    }

    public void OnStoreButtonClickEvent(object sender, EventArgs e)
    {
      AnalyticsSystem.LogEvent("game_over_store");

      gameController.ToStoreState();
    }

    public void OnPlayButtonClickEvent(object sender, EventArgs e)
    {
      AnalyticsSystem.LogEvent("game_over_play");

      gameController.ToInitLevelState();
    }

    public void OnLeaderboardButtonClickEvent(object sender, EventArgs e)
    {
      AnalyticsSystem.LogEvent("game_over_leaderboard");

      gameController.ToLeaderboardState();
    }

    #endregion

    #region protected methods

    protected override void AddListeners()
    {
      base.AddListeners();

      GameOverScreenController.MainMenuButtonClickEvent += OnMainMenuButtonClickEvent;
      GameOverScreenController.StoreButtonClickEvent += OnStoreButtonClickEvent;
      GameOverScreenController.PlayButtonClickEvent += OnPlayButtonClickEvent;
      GameOverScreenController.LeaderboardButtonClickEvent += OnLeaderboardButtonClickEvent;
    }

    protected override void RemoveListeners()
    {
      base.RemoveListeners();

      GameOverScreenController.LeaderboardButtonClickEvent -= OnLeaderboardButtonClickEvent;
      GameOverScreenController.StoreButtonClickEvent -= OnStoreButtonClickEvent;
      GameOverScreenController.PlayButtonClickEvent -= OnPlayButtonClickEvent;
      GameOverScreenController.MainMenuButtonClickEvent -= OnMainMenuButtonClickEvent;
    }
      
    #endregion

    #region private methods

    private void ApplyHighScoreSystem()
    {
      // Runs only when HighScoreSystem.CanApply accepts the play's score against the stored high
      // score. Online, once the save resolves, the leaderboard state is re-entered if its screen
      // is already active, so it redraws with the new score; a failure is only logged.
      if (HighScoreSystem.CanApply(game.level.play.score, game.player.highScore))
      {
        if (!game.player.IsOffline)
        {
          HighScoreSystem.Apply(game.player, game.level.play.score)
            .Then(() =>
              {
                if (leaderboardScreenController.IsActive)
                {
                  gameController.ToLeaderboardState();
                }
              })
            .Catch(Debug.LogException);
        }
        else
        {
          // Offline, the play's score replaces the stored high score locally, with no service
          // call.
          game.player.highScore.value = game.level.play.score.value;
        }
      }
    }

    private void ApplyPlayerDataSystem()
    {
      if (GameOverPlayerDataSystem.CanApply(game.player, game.level.play))
      {
        GameOverPlayerDataSystem.Apply(game);
      }

      // SetPlayerData runs whether or not the game-over data system applied.
      SetPlayerData();
    }

    private void ApplyCurrencyCollectionSystem()
    {
      if (CurrencyCollectionSystem.CanApply(game.player, game.level.play))
      {
        if (!game.player.IsOffline)
        {
          CurrencyCollectionSystem.Apply(game.player, game.level.play)
            .Catch(Debug.LogException);
        }
        else
        {
          // Offline, the stored coin count is set locally to the play's coin value.
          game.player.coins.value = game.level.play.coins.value;
        }
      }
    }

    private void ApplyGameOverInsterstitialAdSystem()
    {
      // The interstitial is shown only to online players, on plays the game marks for one, and
      // without the no-ads purchase. No callback is passed, so nothing waits for the ad.
      if (!game.player.IsOffline && game.IsGameOverInterstitialPlay && !game.player.data.noAds)
      {
        SingletonMonoBehaviour<AdSystem>.Instance.ShowInterstitialVideo (null);
      }
    }

    private void ShowUnlockedAchievements()
    {
      game.level.play.data.unlockedAchievementsData.ForEach(data =>
        {
          notificationPanelController.Show(data);
        });
    }

    private void ApplyGameOverPrizeSystem()
    {
      GameOverPrizeSystem.Apply(game.player, game.level.play);
      gameOverScreenController.ShowCoinsText(game.player.coins);
      SingletonMonoBehaviour<AudioSystem>.Instance.Play("OnCoinsAchieved", AudioLayer.Collectable);
    }

    private void ShowSkinNotificationPanel()
    {
      // Picks the most expensive skin the player does not own. The panel appears at most once per
      // session, and only if the coins strictly exceed that price; for example, a price of 500
      // with 500 coins shows nothing.
      var skinCatalogItem = game.catalog.skins.OrderByDescending(skin => skin.price.value)
        .FirstOrDefault(s => !game.player.inventory.skins.Any(owned => owned.id == s.id));

      if (skinCatalogItem != null && skinCatalogItem.price.value < game.player.coins.value
                                  && !game.session.hasShownSkinNotification)
      {
        game.session.hasShownSkinNotification = true;

        gameOverScreenController.ShowSkinNotificationPanel();
      }
    }

    private void ShowRateUsPopUp()
    {
      // Called only from Enter's online branch. It asks after more than two sessions and only on
      // the first play of the session; for example, the third session's first play qualifies but
      // its second does not.
      if (!game.player.data.hasRatedUs
          && game.player.data.sessionCount > 2
          && game.session.playCount == 1)
      {
        var buttonData = new PopUpButtonData("Rate Now", () => OnRateUsButtonEvent(null, null));

        rateUsPanelController.Show(new PopUpData(PopUpType.Info, buttonData));
      }
    }

    #endregion

    #region overrides of BaseState

    public override void Enter()
    {
      base.Enter();

      levelScreenController.Hide();

      // Play time is the seconds since the play's initialTime, rounded; for example, 62.6 seconds
      // logs 63.
      AnalyticsSystem.LogEvent("game_over", "play_time", (int)Mathf.Round(Time.time - game.level.play.initialTime));

      if (!game.player.IsOffline)
      {
        ShowRateUsPopUp();
        gameOverScreenController.Show(game.player, game.level.play, game.TotalHighScore);
      }
      else
      {
        gameOverScreenController.ShowOffline(game.player, game.level.play, game.TotalHighScore);
      }

      // The skin check runs after the prize step, so it compares prices against the coin count
      // left by that step.
      ApplyHighScoreSystem();
      ApplyCurrencyCollectionSystem();
      ApplyPlayerDataSystem();

      ShowUnlockedAchievements();
      ApplyGameOverPrizeSystem();
      ShowSkinNotificationPanel();
    }

    public override void Exit()
    {
      base.Exit();

      gameOverScreenController.Hide();
      notificationPanelController.Reset();
      notificationPanelController.Hide();
      levelController.Hide();
      levelScreenController.Hide();
      comicStripController.HideDivisor();

      // The ad is requested after every screen is hidden, whichever of the four buttons led out.
      ApplyGameOverInsterstitialAdSystem();
    }

    #endregion
  }
}
