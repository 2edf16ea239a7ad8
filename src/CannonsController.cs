/*
 * Pools cannon controllers. Init creates enough cannons for the minimum active rows times the
 * number of x positions, each parked in the disabled state. Spawn reuses a disabled cannon for
 * each Cannon data item and creates a new one only when none is free. Hide disables the cannon
 * whose data index matches. Show(play) has to run before spawning so that each spawned cannon
 * receives the play. The lowest, highest and active lookups are recomputed over the whole pool on
 * every read.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using DG.Tweening;

public class CannonsController : BaseMonoBehaviour
{
    public GameObject cannonPrefab;
    public List<CannonController> cannonControllers;

    private Play play;

    /// <summary>
    /// Each read filters the list anew and returns a new list; a cannon counts as inactive while
    /// its current state is DisableState.
    /// </summary>
    public List<CannonController> InactiveCannonControllers => cannonControllers.Where(controller => controller.IsDisabled).ToList();
    public List<CannonController> ActiveCannonControllers => cannonControllers.Where(controller => !controller.IsDisabled).ToList();
    public List<CannonController> VisibleCannonControllers => cannonControllers.Where(controller => CameraController.Instance.IsVisible(controller.transform.position)).ToList();
    public CannonController ActiveCannonController => cannonControllers.FirstOrDefault(cannonController => cannonController.IsActive);
    /// <summary>
    /// Uses the data's yPosition rather than the transform and skips Obstacle and Chest cannons;
    /// disabled cannons are not excluded.
    /// </summary>
    public CannonController LowestCannonController => cannonControllers.OrderBy(cannonController => cannonController.cannon.yPosition).FirstOrDefault(controller => controller.cannon.cannonType != CannonType.Obstacle && controller.cannon.cannonType != CannonType.Chest);
    public CannonController HighestCannonController => cannonControllers.OrderByDescending(cannonController => cannonController.Height).FirstOrDefault();
    public CannonController HighestVisibleCannonController => VisibleCannonControllers.OrderByDescending(cannonController => cannonController.Height).FirstOrDefault();

    public override void Init()
    {
        // Example: 3 minimum rows and 4 x positions give 12 cannons.
        for (int i = 0; i < Config.Instance.minActiveRows * Config.Instance.cannonXPositions.Count; i++)
        {
            InstantiateCannon();
        }
    }

    public void Show(Play play)
    {
        this.play = play;
    }

    public override void Hide()
    {
        cannonControllers.ForEach(cannonController => cannonController.ToDisableState());
    }

    public void Spawn(List<Cannon> cannons)
    {
        cannons.ForEach((cannon) =>
        {
            Spawn(cannon);
        });
    }

    private void Spawn(Cannon cannon)
    {
        if (!InactiveCannonControllers.Any())
        {
            InstantiateCannon();
        }

        // A cannon created by InstantiateCannon starts disabled, so at least one inactive
        // controller exists by this point.
        var cannonController = InactiveCannonControllers.FirstOrDefault();
        cannonController.MoveToIdleState(cannon, play);
    }

    public void Hide(List<Cannon> cannons)
    {
        cannons.ForEach((cannon) => 
        {
            Hide(cannon);
        });
    }

    private void Hide(Cannon cannon)
    {
        // Matches on the cannon data's index, so a cannon with that index has to be in the pool.
        cannonControllers.FirstOrDefault(controller => controller.cannon.index == cannon.index).ToDisableState();
    }

    private void InstantiateCannon()
    {
        CannonController cannonController = Instantiate(cannonPrefab, transform).GetComponent<CannonController>();
        cannonController.Init();

        // The cannon is added after Init, so it is already disabled when it joins the pool.
        cannonControllers.Add(cannonController);
    }
}
