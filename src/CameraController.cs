/*
 * Places the camera relative to a target transform and switches between the static and follow
 * states held by its state-machine base. Only the height tracks the target; x and z stay where the
 * camera is, and currentOffset is added on top. MoveToTarget resets currentOffset to the
 * configured initial offset, and states or callers shift it over time. IsVisible lets other
 * controllers ask whether a world point is on screen above a bottom margin.
 */
using UnityEngine;

public class CameraController : MonoBehaviourStateMachine
{
    private static CameraController instance;

    public Camera cam;

    public Transform target;
    public Vector3 currentOffset;

    [HideInInspector] public Play play;
    /// <summary>
    /// Example: with the camera at (2, 5, -10), the target at height 8 and an offset of (0, 3, 0),
    /// the result is (2, 11, -10).
    /// </summary>
    public Vector3 TargetPosition => new Vector3(transform.position.x, target.position.y, transform.position.z) + currentOffset;

    [SerializeField] private float bottomBound = 0.2f;

    public static CameraController Instance
    {
        get
        {
            if (instance == null)
            {
                // Found on first access and then cached.
                instance = FindObjectOfType<CameraController>();
            }

            return instance;
        }
    }

    private void Awake()
    {
        cam = GetComponent<Camera>();
    }

    public void ToStaticState()
    {
        ChangeState<CameraStates.StaticState>();
    }

    public void ToStaticState(Transform target)
    {
        MoveToTarget(target);
        ToStaticState();
    }

    public void ToFollowState()
    {
        ChangeState<CameraStates.FollowState>();
    }

    public void ToFollowState(Transform target)
    {
        MoveToTarget(target);
        ToFollowState();
    }

    public void SetTarget(Transform target)
    {
        this.target = target;
    }

    public void MoveToTarget(Transform target)
    {
        SetTarget(target);

        currentOffset = Config.Instance.initialOffset;

        // A null target still resets the offset but leaves the camera where it is.
        if (target != null)
        {
            transform.position = TargetPosition;
        }
    }

    public bool IsVisible(Vector3 position)
    {
        var screenPosition = cam.WorldToViewportPoint(position);

        // Viewport coordinates run from 0 to 1. Requiring y above bottomBound, 0.2 by default,
        // treats the lowest fifth of the screen as not visible. Requiring z > 0 rules out points
        // behind the camera.
        return screenPosition.x > 0 && screenPosition.x < 1 && screenPosition.y > bottomBound && screenPosition.y < 1 && screenPosition.z > 0;
    }

    public void DecreaseCurrentOffsetPosition(float value)
    {
        currentOffset -= new Vector3(0f, value, 0f);

        // When clamped, the offset becomes a vector with only y set, so any x or z part is
        // dropped. With y at 1, a value of 3 and a minimum of -1, y would be -2, so the offset
        // becomes (0, -1, 0).
        if (currentOffset.y < Config.Instance.minCameraOffset)
        {
            currentOffset = new Vector3(0f, Config.Instance.minCameraOffset, 0f);
        }
    }

    public void SetPlay(Play play)
    {
        this.play = play;
    }
}
