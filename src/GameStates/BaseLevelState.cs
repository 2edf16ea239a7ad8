using System;

namespace GameStates
{
  /// <summary>
  /// Shared base for the level states: pause toggling, achievement notifications and the wave
  /// divisor drawn every frame.
  /// </summary>
  public class BaseLevelState : BaseState
  {
    #region constructors

    public BaseLevelState(object parent) : base(parent)
    {

    }

    #endregion

    #region events handlers

    public void OnPauseButtonClickEvent(object sender, EventArgs e)
    {
      // One handler toggles pause; it is also wired to the pause panel's continue button and to
      // Escape.
      if (!pausePanelController.IsActive)
      {
        CameraController.Instance.ToStaticState();
        pausePanelController.Show();
      }
      else
      {
        CameraController.Instance.ToFollowState();
        pausePanelController.Hide();
      }
    }

    public void OnAchievementUnlockedEvent(object sender, AchievementUnlockedEventArgs e)
    {
      var achievementData = DataSystem.Instance.achievementsData.GetAchievementDataByID(e.id);

      AnalyticsSystem.LogEvent("achievement_unlocked", "achievement_id", e.id.ToString());

      // Recorded on the play so GameOverState can show it again on the game-over screen.
      game.level.play.data.unlockedAchievementsData.Add(achievementData);
      notificationPanelController.Show(new Notification(achievementData.displayName, 
        SingletonScriptableObject<Config>.Instance.achievementNotificationTime,
        NotificationIconID.Check,
        "OnAchievementUnlocked"
      ));

      game.player.data.SetAchievementData(e.id);
    }

    public void OnPausePanelMainMenuButtonClickEvent(object sender, EventArgs e)
    {
      levelController.Hide();
      levelScreenController.Hide();
      achievementsPanelController.Hide();
      gameController.ToMainMenuState();
    }

    #endregion

    #region protected methods

    protected override void AddListeners()
    {
      base.AddListeners();

      LevelScreenController.PauseButtonClickEvent += OnPauseButtonClickEvent;
      AchievementsSystem.AchievementUnlockedEvent += OnAchievementUnlockedEvent;
      PausePanelController.ContinueButtonClickEvent += OnPauseButtonClickEvent;
      PausePanelController.MainMenuButtonClickEvent += OnPausePanelMainMenuButtonClickEvent;
    }

    protected override void RemoveListeners()
    {
      base.RemoveListeners();

      LevelScreenController.PauseButtonClickEvent -= OnPauseButtonClickEvent;
      AchievementsSystem.AchievementUnlockedEvent -= OnAchievementUnlockedEvent;
      PausePanelController.ContinueButtonClickEvent -= OnPauseButtonClickEvent;
      PausePanelController.MainMenuButtonClickEvent -= OnPausePanelMainMenuButtonClickEvent;
    }

    protected override void OnEscapeKeyDownEvent()
    {
      OnPauseButtonClickEvent(null, null);
    }

    #endregion

    #region private methods

    private void ShowWaveDivisor()
    {
      // The height one cannon step above the highest visible cannon, truncated to int; for example
      // yPosition 37.5 with distance 5 gives 42.
      var index = (int)(rowsController.cannonsController.HighestVisibleCannonController.cannon.yPosition 
                    + SingletonScriptableObject<Config>.Instance.yDistanceBetweenCannons);

      WaveSpawningData data = null;

      // Above the best height reached this play, the wave for that height is used; otherwise the
      // wave of the best height reached is used.
      if (index > game.level.play.height.value)
      {
        data = DataSystem.Instance.GetWaveSpawningDataByHeight(index);
      }
      else
      {
        data = DataSystem.Instance.GetWaveSpawningDataByHeight(game.level.play.height.value);
      }

      ShowBrokenWaveDivisor(data);

      comicStripController.ShowDivisor(data, data.initialHeight);
    }

    private void ShowBrokenWaveDivisor(WaveSpawningData data)
    {
      // A negative initialHeight means there is no divisor to break.
      if(data.initialHeight < 0)
      {
        return;
      }

      if (!comicStripController.DivisorIsBroken)
      {
        // Breaks once the ball is half a cannon step past the wave start; for example start 40 and
        // distance 5 break at y 42.5. The divisor is re-armed whenever the shown wave changes, and
        // it goes back to an earlier wave when a row leaves the top of the view (a moving cannon
        // while the camera waits, or the lower camera of a continue), so a wave breaks only while
        // the play has reached no cannon above its start.
        if (ballController.Position.y >= data.initialHeight + (SingletonScriptableObject<Config>.Instance.yDistanceBetweenCannons / 2f)
            && game.level.play.height.value <= data.initialHeight)
        {
          var waveData = DataSystem.Instance.GetPreviousWaveSpawningDataByHeight(data.initialHeight);
          notificationPanelController.Show(new Notification(waveData.displayName + " COMPLETE", SingletonScriptableObject<Config>.Instance.achievementNotificationTime, NotificationIconID.ThumbsUp));
          comicStripController.ShowBrokenDivisor();
          SingletonMonoBehaviour<AudioSystem>.Instance.Play("OnEpisodeDivisorTriggerEnter", AudioLayer.UI);
        }
      }
    }

    #endregion

    #region overrides of BaseState

    public override void Enter()
    {
      base.Enter();
    }

    public override void Play()
    {
      base.Play();

      ShowWaveDivisor();
    }

    public override void Exit()
    {
      base.Exit();

      // Leaving the play, a lost ball included, closes the pause panel.
      pausePanelController.Hide();
    }

    #endregion
  }
}
