/*
 * Owns a level's ball, rows and walls. Init instantiates the ball under this transform and
 * initialises all three. Show lays out the rows with the ball hidden, and Hide clears everything
 * along with the VFX panels. The level counts as active while the rows expose an active cannon.
 * StopTime plays a slow-motion effect by easing the time scale back to normal.
 */
using System.Collections;
using UnityEngine;

public class LevelController : BaseMonoBehaviour
{
    [Header("Prefabs")]
    public GameObject ballPrefab;

    [Header("Controllers")]
    public RowsController rowsController;
    public WallsController wallsController;

    [HideInInspector]
    public BallController ballController;
    private float velocity;

    public override bool IsActive => ActiveCannonController != null;
    public CannonController LowestCannonController => rowsController.cannonsController.LowestCannonController;
    public CannonController ActiveCannonController => rowsController.cannonsController.ActiveCannonController;

    public void Init(Player player, Level level)
    {
        ballController = Instantiate(ballPrefab, transform).GetComponent<BallController>();
        ballController.Init(player, level.play);
        rowsController.Init(level);
        wallsController.Init();
    }

    public void Show(Level level)
    {
        rowsController.Show(level, ballController);
        ballController.Hide();
        wallsController.Show();
    }

    public override void Hide()
    {
        rowsController.Hide();
        ballController.Hide();
        wallsController.Hide();
        SingletonMonoBehaviour<VFXSystem>.Instance.HidePanels();
    }

    public void StopTime()
    {
        StartCoroutine(TimeScaleRoutine());
    }

    IEnumerator TimeScaleRoutine()
    {
        // Time scale drops to 0.4 and SmoothDamp eases it back with a smooth time of 0.55 s. The
        // velocity field carries SmoothDamp's rate from step to step.
        Time.timeScale = 0.4f;
        while (Time.timeScale < 1f)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            Time.timeScale = Mathf.SmoothDamp(Time.timeScale, 1f, ref velocity, 0.55f);
        }
        // Pins the scale at exactly 1 once the loop ends.
        Time.timeScale = 1f;
    }
}
