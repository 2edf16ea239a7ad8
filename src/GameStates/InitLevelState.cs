/*
 * Prepares a fresh play before the first shot. On entry it builds and shows the level with the
 * camera fixed on the lowest cannon. It then shows the level screen and, except on the first play,
 * the active achievements with their progress. The first press on the input panel fires the active
 * cannon, counts the play, saves and logs it when online, and moves to the play-level state.
 */
using PlayFab.ClientModels;
using RSG;
using System;
using UnityEngine;
using PlayFab;

namespace GameStates
{
  public class InitLevelState : BaseLevelState
  {
    #region constructors

    public InitLevelState(object parent) : base(parent)
    {

    }

    #endregion

    #region events handlers

    public void OnInputPanelPointerDownEvent(Vector2 position)
    {
      levelController.ActiveCannonController.ToThrowState();

      // increment play count
      game.player.data.playCount++;
      // The session count, not the saved lifetime count, is what the game-over rate-us check
      // compares against 1.
      game.session.playCount++;

      if (!game.player.IsOffline)
      {
        // save play count
        PlayerDataService.SetPlayerData(game.player.data)
          .Catch(Debug.LogException);

        AnalyticsSystem.LogEvent("play_start", "play_count", game.session.playCount);
      }

      gameController.ToPlayLevelState();
    }

    #endregion

    #region private methods

    private void InitLevel()
    {
      // A level already on screen is kept as is; GameOverState hides the level on exit, so a play
      // started from there rebuilds it.
      if (levelController.IsActive)
      {
        return;
      }

      game.level.Init(game);
      levelController.Show(game.level);
                   
      CameraController.Instance.SetPlay(game.level.play);
      CameraController.Instance.ToStaticState(levelController.LowestCannonController.transform);

      // The max-height marker appears only once a max height has been recorded.
      if (!game.player.data.maxHeight.IsNull)
      {
        SingletonMonoBehaviour<VFXSystem>.Instance.ShowMaxHeightPanel(game.player.data.maxHeight);
      }
    }

    #endregion

    #region protected methods

    protected override void AddListeners()
    {
      base.AddListeners();

      InputPanelController.PointerDownEvent += OnInputPanelPointerDownEvent;
    }

    protected override void RemoveListeners()
    {
      base.RemoveListeners();

      InputPanelController.PointerDownEvent -= OnInputPanelPointerDownEvent;
    }

    #endregion

    #region overrides of BaseState

    public override void Enter()
    {
      base.Enter();

      InitLevel();
      levelScreenController.Show(game.level);

      if (!game.player.data.IsFirstPlay)
      {
        achievementsPanelController.Show(
          DataSystem.Instance.achievementsData.GetAchievementsData(SingletonMonoBehaviour<AchievementsSystem>.Instance.ActiveAchievements),
          SingletonMonoBehaviour<AchievementsSystem>.Instance.Progress
        );
      }
    }

    public override void Exit()
    {
      base.Exit();

      achievementsPanelController.Hide();
    }

    #endregion
  }
}
