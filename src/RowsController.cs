/*
 * Coordinates the three per-row spawners for a level: cannons, collectables and obstacles. Init
 * stores the level and initialises each controller, and Show spawns every row of the level and
 * gives the ball to the lowest cannon. HideInactiveRows retires rows that lie below the ball and
 * are no longer visible, marking each one inactive and hiding its cannons, collectables and
 * obstacles.
 */
using System.Linq;
using UnityEngine;

public class RowsController : BaseMonoBehaviour
{
    #region Serialized Variables

    public CannonsController cannonsController;
    public CollectablesController collectablesController;
    public ObstaclesController obstaclesController;

    #endregion

    #region Public Variables

    public CannonController ActiveCannonController => cannonsController.ActiveCannonController;

    #endregion

    #region Private Variables

    private Level level;
    private BallController ballController;

    #endregion

    #region Public Methods

    public void Init(Level level)
    {
        this.level = level;
        cannonsController.Init();
        collectablesController.Init(level.play);
        obstaclesController.Init();
    }

    public void Show(Level level, BallController ballController)
    {
        this.ballController = ballController;
        cannonsController.Show(level.play);
        collectablesController.Show();
        obstaclesController.Show(level.play);
        level.rows.ForEach((row) => { Spawn(row); });
        // Runs after every row has spawned, so the lowest cannon exists before it receives the
        // ball.
        cannonsController.LowestCannonController.SetBallController(ballController);
    }

    public override void Hide()
    {
        cannonsController.Hide();
        collectablesController.Hide();
        obstaclesController.Hide();
    }

    public void Spawn(Row row)
    {
        cannonsController.Spawn(row.Cannons);
        if (row.HasCollectables)
        {
            collectablesController.Spawn(row);
        }
        obstaclesController.Spawn(row.Obstacles);
    }

    public void HideInactiveRows()
    {
        if (ActiveCannonController == null)
        {
            return;
        }
        level.ActiveRows.ForEach((row) =>
        {
            // A row is hidden only when both hold: its y is below the ball's y and its IsVisible
            // is false.
            if (row.yPosition < ballController.transform.position.y && !row.IsVisible)
            {
                Hide(row);
            }
        });
    }

    public CannonController GetCannonControllerByIndex(int index)
    {
        // Returns null when no cannon controller has that index.
        return cannonsController.cannonControllers.FirstOrDefault((controller) => controller.cannon.index == index);
    }

    #endregion

    #region Private Methods

    private void Hide(Row row)
    {
        row.isActive = false;
        cannonsController.Hide(row.Cannons);
        if (row.HasCollectables)
        {
            collectablesController.Hide(row);
        }
        obstaclesController.Hide(row.Obstacles);
    }

    #endregion
}
