using System;

namespace GameStates
{
  /// <summary>
  /// Continue step after an online play is lost: the continue screen counts down; a rewarded video
  /// resumes the play from the last cannon, while closing or the countdown ends the game.
  /// </summary>
  public class ContinueState : BaseState
  {
    #region constructors

    public ContinueState(object parent) : base(parent)
    {

    }

    #endregion

    #region events handlers

    public void OnContinueButtonClickEvent(object sender, EventArgs e)
    {
      AnalyticsSystem.LogEvent("continue_rewarded_video");

      // Hiding the screen stops the countdown while the video plays.
      continueScreenController.Hide();
      SingletonMonoBehaviour<AdSystem>.Instance.ShowRewardedVideo(gameController.ToContinueLevelState);
    }

    public void OnCloseButtonClickEvent(object sender, EventArgs e)
    {
      gameController.ToGameOverState();
    }

    #endregion

    #region protected methods

    protected override void AddListeners()
    {
      base.AddListeners();

      ContinueScreenController.ContinueButtonClickEvent += OnContinueButtonClickEvent;
      ContinueScreenController.CloseButtonClickEvent += OnCloseButtonClickEvent;
    }

    protected override void RemoveListeners()
    {
      base.RemoveListeners();

      ContinueScreenController.ContinueButtonClickEvent -= OnContinueButtonClickEvent;
      ContinueScreenController.CloseButtonClickEvent -= OnCloseButtonClickEvent;
    }

    #endregion

    #region overrides of BaseState

    public override void Enter()
    {
      base.Enter();

      continueScreenController.Show(gameController.ToGameOverState);
    }

    public override void Exit()
    {
      base.Exit();

      continueScreenController.Hide();
    }

    #endregion
  }
}
