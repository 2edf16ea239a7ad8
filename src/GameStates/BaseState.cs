using System;
using UnityEngine;

namespace GameStates
{
  /// <summary>
  /// Base of every game state: gives the states the game, the level's controllers and the view's
  /// screens through the GameController that is their parent, and handles the escape key.
  /// </summary>
  public class BaseState : State
  {
    #region fields

    protected GameController gameController;

    #endregion

    #region constructors

    public BaseState(object parent)
    {
      gameController = parent as GameController;
    }

    #endregion

    #region properties

    protected Game game => gameController.game;

    protected LevelController levelController => gameController.levelController;
    protected RowsController rowsController => levelController.rowsController;
    // Read through the level controller: the ball is made in LevelController.Init, after the states.
    protected BallController ballController => levelController.ballController;

    protected InitScreenController initScreenController => gameController.viewController.initScreenController;
    protected MainMenuScreenController mainMenuScreenController => gameController.viewController.mainMenuScreenController;
    protected LevelScreenController levelScreenController => gameController.viewController.levelScreenController;
    protected GameOverScreenController gameOverScreenController => gameController.viewController.gameOverScreenController;
    protected LeaderboardScreenController leaderboardScreenController => gameController.viewController.leaderboardScreenController;
    protected StoreScreenController storeScreenController => gameController.viewController.storeScreenController;
    protected ContinueScreenController continueScreenController => gameController.viewController.continueScreenController;
    protected PopUpController popUpController => gameController.viewController.popUpController;
    protected SettingsPanelController settingsPanelController => gameController.viewController.settingsPanelController;
    protected ComicStripController comicStripController => gameController.viewController.comicStripController;
    protected NotificationPanelController notificationPanelController => gameController.viewController.notificationPanelController;
    protected AchievementsPanelController achievementsPanelController => gameController.viewController.achievementsPanelController;
    protected LoaderController loaderController => gameController.viewController.loaderController;
    protected PausePanelController pausePanelController => gameController.viewController.pausePanelController;
    protected PopUpController rateUsPanelController => gameController.viewController.rateUsPanelController;

    #endregion

    #region events handlers

    public virtual void OnRateUsButtonEvent(object sender, EventArgs e)
    {
      Application.OpenURL(game.publisherData.storeURL);

      game.player.data.hasRatedUs = true;
      SetPlayerData();

      AnalyticsSystem.LogEvent("rate_us");
    }

    #endregion

    #region protected methods

    /// <summary>
    /// Saves the player data on the server; offline there is no server copy to save.
    /// </summary>
    protected void SetPlayerData()
    {
      if (!game.player.IsOffline)
      {
        PlayerDataService.SetPlayerData(game.player.data)
          .Catch(Debug.LogException);
      }
    }

    protected virtual void OnEscapeKeyDownEvent()
    {
      Application.Quit();
    }

    #endregion

    #region overrides of State

    public override void Play()
    {
      base.Play();

      if (Input.GetKeyDown(KeyCode.Escape))
      {
        OnEscapeKeyDownEvent();
      }
    }

    #endregion
  }
}
