/*
 * Runs a play while the ball is in flight. A press fires the active cannon unless it is an Auto
 * cannon. When the ball enters a cannon, the play gains height, score, wave progress and row
 * jumps, or loses a life on obstacles and locked chests. Collectables add coins, keys or helmets,
 * or cost a life, and wall hits raise the score multiplier. Each frame it ends the play if the
 * ball leaves the camera view, hides inactive rows, ticks the bonuses, handles vertical falls and
 * keeps enough rows spawned. A lost ball goes to the continue state online, or straight to game
 * over offline.
 */
using PlayFab.ClientModels;
using System.Linq;
using UnityEngine;

namespace GameStates
{
  public class PlayLevelState : BaseLevelState
  {
    #region constructors

    public PlayLevelState(object parent) : base(parent)
    {

    }

    #endregion

    #region events handlers

    public void OnInputPanelPointerDownEvent(Vector2 position)
    {
      CannonController controller = levelController.ActiveCannonController;

      // With no active cannon, or with an Auto cannon, the press is ignored.
      if (controller == null || controller.cannon.cannonType == CannonType.Auto)
      {
        return;
      }

      controller.ToThrowState();
    }

    public void OnBallTriggerEnterEvent(object sender, System.EventArgs e)
    {
      // Any cannon entry resets the vertical-fall count, whatever the cannon type.
      VerticalFallSystem.Reset();

      var cannonController = sender as CannonController;

      var cannon = cannonController.cannon;

      switch (cannon.cannonType)
      {
        case CannonType.Obstacle:
          ApplyLivesSystem();
          break;
        case CannonType.Chest:
          
          // A chest opens with any number of held keys and uses all of them, because keys is reset
          // to 0.
          if (game.level.play.HasKeys)
          {
            SingletonMonoBehaviour<AudioSystem>.Instance.Play("OnChestTriggerEnter", AudioLayer.Player);
            ObstacleUnlockingSystem.Apply(cannonController, game.level.play, ObstacleType.Chest);
            game.level.play.data.chestCount++;
            game.level.play.keys = 0;
          }
          else
          {
            ApplyLivesSystem();
          }
          break;
        default:
          // Height is applied first and previousCannonIndex is updated last, because
          // ApplyRowJumpSystem reads the previous cannon to measure the jump.
          ApplyHeightSystem(cannon);
          SingletonMonoBehaviour<AudioSystem>.Instance.Play("OnCannonTriggerEnter", AudioLayer.Player);
          ApplyScoreSystems(cannon);
          ApplyWaveSystems(cannon);
          ApplyRowJumpSystem(cannon);

          // The wall multiplier returns to its configured start after each cannon, so only wall
          // hits during a single flight raise it.
          game.level.play.scoreWallHitMultiplier = SingletonScriptableObject<Config>.Instance.initialScoreMultiplier;
          game.level.play.previousCannonIndex = cannon.index;
          break;
      }
    }

    public void OnCollectableTriggerEnterEvent(object sender, System.EventArgs e)
    {
      // Bomb and TBomb cost a life just like an obstacle cannon.
      switch ((sender as CollectableController).type)
      {
        case CollectableType.Coin:
          game.level.play.coins.value++;
          break;
        case CollectableType.Helmet:
          ApplyHelmetSystem();
          break;
        case CollectableType.Key:
          SingletonMonoBehaviour<AudioSystem>.Instance.Play("OnCollectableKeyTriggerEnter", AudioLayer.Collectable);
          game.level.play.data.keyCount++;
          game.level.play.keys++;
          break;
        case CollectableType.Bomb:
          ApplyLivesSystem();
          break;
        case CollectableType.TBomb:
          ApplyLivesSystem();
          break;
      }
    }

    public void OnWallTriggerEnterEvent(object sender, WallTriggerEnterEventArgs e)
    {
      SingletonMonoBehaviour<AudioSystem>.Instance.Play("OnWallCollision", AudioLayer.UI);
      SingletonMonoBehaviour<VFXSystem>.Instance.ShowWallPS(e.position);

      game.level.play.scoreWallHitMultiplier++;
    }

    #endregion

    #region public methods

    public void ToGameOverState()
    {
      ballController.vfxController.ShowGameOverPS();
      ballController.Hide();
      // Offline players have no continue, so the play ends at once.
      if (game.player.IsOffline)
      {
        gameController.ToGameOverState();
      }
      else
      {
        gameController.ToContinueState();
      }
        
    }

    #endregion

    #region protected methods

    protected override void AddListeners()
    {
      base.AddListeners();

      InputPanelController.PointerDownEvent += OnInputPanelPointerDownEvent;
      CannonController.TriggerEnterEvent += OnBallTriggerEnterEvent;
      CollectableController.TriggerEnterEvent += OnCollectableTriggerEnterEvent;
      BallController.WallTriggerEnterEvent += OnWallTriggerEnterEvent;
    }

    protected override void RemoveListeners()
    {
      base.RemoveListeners();

      InputPanelController.PointerDownEvent -= OnInputPanelPointerDownEvent;
      CannonController.TriggerEnterEvent -= OnBallTriggerEnterEvent;
      CollectableController.TriggerEnterEvent -= OnCollectableTriggerEnterEvent;
      BallController.WallTriggerEnterEvent -= OnWallTriggerEnterEvent;
    }

    #endregion

    #region private methods

    private void ApplyHeightSystem(Cannon cannon)
    {
      // Height only ever rises. The comparison uses the unrounded position, but the stored value
      // is rounded; for example, yPosition 42.6 stores 43.
      if (cannon.yPosition > game.level.play.height.value)
      {
        game.level.play.height.value = (int)Mathf.Round(cannon.yPosition);
      }
    }

    private void ApplyScoreSystems(Cannon cannon)
    {
      var scoreData = ScoreSystem.Apply(game.level.play, cannon);

      // isActive is cleared only after ScoreSystem.Apply has read the cannon.
      cannon.isActive = false;
      game.level.play.score.value += scoreData.value;

      // A score popup appears only for positive points.
      if (scoreData.value > 0)
      {
        CannonController cannonController = levelController.rowsController.GetCannonControllerByIndex(cannon.index);
        SingletonMonoBehaviour<VFXSystem>.Instance.ShowScorePanel(cannonController.transform.position, scoreData, null, null);
      }

      SpeedBonusSystem.Apply(game.level.play, cannon);
    }

    private void ApplyWaveSystems(Cannon cannon)
    {
      WaveSystem.Apply(game.level.play);
      CameraOffsetSystem.Apply(game.level.GetRowByCannonIndex(cannon.index));
    }

    private void ApplyRowSpawningSystem()
    {
      // At most one row is added per frame, so a shortfall of several rows fills over several
      // frames.
      if (game.level.ActiveRows.Count < SingletonScriptableObject<Config>.Instance.minActiveRows)
      {
        var row = RowFactory.GetRandomRow(game);

        game.level.rows.Add(row);
        rowsController.Spawn(row);
      }
    }

    private void ApplyRowJumpSystem(Cannon cannon)
    {
      var previousCannon = game.level.GetCannonByIndex(game.level.play.previousCannonIndex);

      if(previousCannon == null)
      {
        return;
      }

      // The jump is the number of rows skipped: the rise divided by the row spacing, truncated,
      // minus one. With a spacing of 5, going from y 10 to y 25 gives 3 - 1 = 2, so the two rows
      // below the landing row are handled. This relies on each row's list position matching its
      // index.
      var rowJump = (int)((cannon.yPosition - previousCannon.yPosition) / SingletonScriptableObject<Config>.Instance.yDistanceBetweenCannons) - 1;
      if(rowJump <= 0)
      {
        return;
      }
      
      var rowIndex = game.level.GetRowByCannonIndex(cannon.index).index;

      for (int i = rowJump; i > 0; i--)
      {
        game.level.rows[rowIndex - i].cannons.ForEach(c =>
          {
            CannonController controller = levelController.rowsController.GetCannonControllerByIndex(c.index);
            if (controller != null)
            {
              // Every cannon with a controller in each skipped row is put into the throw state.
              controller.ToThrowState();
            }
          });
      }
    }

    private void ApplyVerticalFallSystem()
    {
      if (VerticalFallSystem.CanApply(levelController.ballController.RB))
      {
        // The sound plays when the count equals the configured wait time, and the fall panel shows
        // while the count is below 0.6.
        if(VerticalFallSystem.count == SingletonScriptableObject<Config>.Instance.verticalFallWaitTime)
        {
          SingletonMonoBehaviour<AudioSystem>.Instance.Play("OnVerticalFall", AudioLayer.Player);
        }

        VerticalFallSystem.Apply(levelController.ballController.RB);

        if(VerticalFallSystem.count < 0.6)
        {
          SingletonMonoBehaviour<VFXSystem>.Instance.ShowVerticalFallPanel(levelController.ballController.Position);
        }
      }
      else
      {
        VerticalFallSystem.Reset();
      }
    }

    private void ApplyLivesSystem()
    {
      // A Gold ball only shows a collision effect. A Regular ball loses the extra life and has its
      // texture refreshed. A Noir ball ends the play.
      switch (game.level.play.CurrentBallState)
      {
        case BallState.Gold:
          SingletonMonoBehaviour<AudioSystem>.Instance.Play("OnWallCollision", AudioLayer.Player);
          ballController.vfxController.ShowHelmetCollisionPS();
          break;
        case BallState.Regular:
          SingletonMonoBehaviour<AudioSystem>.Instance.Play("OnLoseLife", AudioLayer.Player);
          game.level.play.extraLife = false;
          ballController.vfxController.ShowHelmetCollisionPS();
          ballController.vfxController.ShowTexture();
          break;
        case BallState.Noir:
          ToGameOverState();
          break;
      }
    }

    private void ApplyHelmetSystem()
    {
      game.level.play.SetHelmet();
      SingletonMonoBehaviour<AudioSystem>.Instance.Play("OnCollectableHelmetTriggerEnter", AudioLayer.Collectable);
      ballController.vfxController.ShowTexture();

      // Only a helmet that turns the ball Gold is counted, hides the remaining helmets and starts
      // the golden bonus, which Exit stops.
      if (game.level.play.CurrentBallState == BallState.Gold)
      {
        game.level.play.data.goldenHelmetCount++;

        levelController.rowsController.collectablesController
          .Hide(CollectableType.Helmet, true);

        GoldenHelmetBonusSystem.Apply(game.level.play);
      }
    }

    #endregion

    #region overrides of BaseState

    public override void Enter()
    {
      base.Enter();

      levelScreenController.Show(game.level);
      CameraController.Instance.ToFollowState(levelController.ballController.transform);
    }

    public override void Play()
    {
      base.Play();
      
      // When the ball leaves the camera view, the play is lost; the rest of this frame's updates
      // still run after the transition is requested.
      if (!CameraController.Instance.IsVisible(ballController.transform.position))
      {
        ToGameOverState();
      }

      rowsController.HideInactiveRows();
      SpeedBonusSystem.Count(game.level.play);
      GoldenHelmetBonusSystem.Count(game.level.play, ballController);

      ApplyVerticalFallSystem();
      ApplyRowSpawningSystem();
    }

    public override void Exit()
    {
      base.Exit();

      // Exit fixes the camera, stops the golden bonus and resets notifications, so both continue
      // and game over start without them.
      CameraController.Instance.ToStaticState();
      GoldenHelmetBonusSystem.Stop(game.level.play);
      notificationPanelController.Reset();
    }

    #endregion
  }
}
