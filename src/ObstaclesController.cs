/*
 * Places obstacle and chest cannons on rows, reusing disabled CannonControllers from two lists and
 * instantiating new ones only when none is free. Spawn may turn an incoming cannon into a chest,
 * based on the wave data for its height, when no active chest shares its y. Show must supply the
 * Play before Spawn, because each spawned controller is moved to its idle state with it. Hiding
 * disables controllers either by matching cannon index or all at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObstaclesController : BaseMonoBehaviour
{
    #region Serialized Variables

    public GameObject obstaclePrefab;
    public GameObject chestPrefab;

    #endregion

    #region Public Variables

    /// <summary>
    /// Computed again on every read, so each access filters the list and builds a new one.
    /// </summary>
    public List<CannonController> InactiveObstacleControllers =>
        obstacleControllers.Where((controller) => controller.IsDisabled).ToList();

    public List<CannonController> InactiveChestControllers =>
        chestControllers.Where((controller) => controller.IsDisabled).ToList();

    public List<CannonController> ActiveChestControllers =>
        chestControllers.Where((controller) => !controller.IsDisabled).ToList();

    #endregion

    #region Private Variables

    private Play play;
    private List<CannonController> obstacleControllers = new List<CannonController>();
    private List<CannonController> chestControllers = new List<CannonController>();

    #endregion

    #region Base Methods

    public override void Init()
    {
        // Prewarms half of minActiveRows of each kind; integer division means 7 rows give 3
        // obstacles and 3 chests.
        for (int i = 0; i < SingletonScriptableObject<Config>.Instance.minActiveRows / 2; i++)
        {
            InstantiateObstacle();
            InstantiateChest();
        }
    }

    #endregion

    #region Public Methods

    public void Show(Play play)
    {
        this.play = play;
    }

    public override void Hide()
    {
        HideAll();
    }

    public void Spawn(List<Cannon> obstacles)
    {
        obstacles.ForEach((obstacle) => { Spawn(obstacle); });
    }

    public void Spawn(Cannon cannon)
    {
        // The height is truncated to int for the wave lookup, so y = 12.9 reads the data for
        // height 12.
        var waveSpawningData = DataSystem.Instance.GetWaveSpawningDataByHeight((int)cannon.yPosition);
        // Only a cannon with no active chest at the same y can be converted; a cannon that is
        // already typed Chest skips this check.
        if (Utility.GetRandomPercentage() < waveSpawningData.chestSpawningRatio && !RowHasAnotherChest(cannon))
        {
            cannon.cannonType = CannonType.Chest;
        }
        CannonController controller = null;
        // Only Obstacle and Chest are handled; any other type leaves controller null, and the call
        // after the switch then throws a NullReferenceException.
        switch (cannon.cannonType)
        {
            case CannonType.Obstacle:
                controller = InactiveObstacleControllers.FirstOrDefault();
                if (controller == null)
                {
                    controller = InstantiateObstacle();
                }
                break;
            case CannonType.Chest:
                controller = InactiveChestControllers.FirstOrDefault();
                if (controller == null)
                {
                    controller = InstantiateChest();
                }
                break;
        }
        // The reused controller's cannon data is reinitialised from the incoming cannon before the
        // idle state uses it.
        controller.cannon.Init(cannon);
        controller.MoveToIdleState(cannon, play);
    }

    public void Hide(List<Cannon> obstacles)
    {
        obstacles.ForEach((obstacle) => { Hide(obstacle); });
    }

    #endregion

    #region Private Methods

    private void HideAll()
    {
        obstacleControllers.ForEach((controller) => { controller.ToDisableState(); });
        chestControllers.ForEach((controller) => { controller.ToDisableState(); });
    }

    private void Hide(Cannon obstacle)
    {
        switch (obstacle.cannonType)
        {
            case CannonType.Obstacle:
                // The lookup is by cannon index, and the incoming Cannon's type decides which list
                // is searched.
                var obstacleController = obstacleControllers.FirstOrDefault((controller) => controller.cannon.index == obstacle.index);
                if (obstacleController != null)
                {
                    obstacleController.ToDisableState();
                }
                break;
            case CannonType.Chest:
                var chestController = chestControllers.FirstOrDefault((controller) => controller.cannon.index == obstacle.index);
                if (chestController != null)
                {
                    chestController.ToDisableState();
                }
                break;
        }
    }

    private CannonController InstantiateObstacle()
    {
        var cannonController = Instantiate(obstaclePrefab, transform).GetComponent<CannonController>();
        obstacleControllers.Add(cannonController);
        cannonController.Init();
        return cannonController;
    }

    private CannonController InstantiateChest()
    {
        var cannonController = Instantiate(chestPrefab, transform).GetComponent<CannonController>();
        chestControllers.Add(cannonController);
        cannonController.Init();
        return cannonController;
    }

    private bool RowHasAnotherChest(Cannon cannon)
    {
        return ActiveChestControllers.Any((controller) => controller.cannon.yPosition == cannon.yPosition);
    }

    #endregion
}
