/*
 * Resumes a lost play from the last cannon the ball entered. On entry the play is flagged with its
 * extra life, and that cannon is rebuilt as a rotating cannon holding the ball, with the camera
 * fixed on the ball. The first press on the input panel fires it and moves to the play-level
 * state. The pause and achievement handling comes from the shared level-state listeners.
 */
using PlayFab.ClientModels;
using RSG;
using UnityEngine;

namespace GameStates
{
  public class ContinueLevelState : BaseLevelState
  {
    #region constructors

    public ContinueLevelState(object parent) : base(parent)
    {

    }

    #endregion

    #region events handlers

    public void OnInputPanelPointerDownEvent(Vector2 position)
    {
      levelController.ActiveCannonController.ToThrowState();

      gameController.ToPlayLevelState();
    }

    #endregion

    #region private methods

    private void InitLastActiveCannon()
    {
      // The ball is detached from the current active cannon before it is handed to the restored
      // one, so only the restored cannon keeps a reference to it.
      if (levelController.ActiveCannonController != null) // remove old active cannon
      {
        levelController.ActiveCannonController.ballController = null;
      }

      var lastActiveCannonController = levelController.rowsController.GetCannonControllerByIndex(game.level.play.previousCannonIndex);

      // The cannon is initialised from the last cannon but forced to Rotation and given an angle,
      // so the restored cannon aims whatever its original type was.
      var tmpCannon = new Cannon();

      tmpCannon.Init(lastActiveCannonController.cannon);
      tmpCannon.cannonType = CannonType.Rotation;
      tmpCannon.SetAngle();

      lastActiveCannonController.MoveToIdleState(tmpCannon);
      lastActiveCannonController.SetBallController(levelController.ballController);

      CameraController.Instance.ToStaticState(levelController.ballController.transform);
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

      game.level.play.extraLife = true;

      InitLastActiveCannon();
    }

    public override void Exit()
    {
      base.Exit();
    }

    #endregion
  }
}
