/*
 * Drives a physics ball. Init caches the Rigidbody and the BallVFXController, and it must run
 * before Show, Throw or the velocity-based properties are used. Each frame the ball's up axis
 * eases toward its velocity. Every collision or trigger plays a short scale punch, and hits on the
 * wall layer mirror its tilt and raise a static event with the contact point. Callers place the
 * ball with Show or MoveTo, which reset its scale, and launch it with Throw.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class BallController : BaseMonoBehaviour
{
    private const float AnimationScaleRatio = 0.2f;
    private const float AnimationTime = 0.2f;
    private const int WallLayer = 10;
    [HideInInspector]
    public BallVFXController vfxController;
    public Transform body;
    private Rigidbody rb;

    public float Mass => rb.mass;
    public Vector3 Position => transform.position;
    public Rigidbody RB => rb;
    /// <summary>
    /// Unity's Vector3 equality is approximate, so a very small leftover velocity also counts as
    /// stopped.
    /// </summary>
    public bool IsStopped => IsActive && rb.velocity == Vector3.zero;
    public bool IsFalling => IsActive && rb.velocity.y < 0;
    public bool IsFallingVertically => IsActive && rb.velocity.y < 0 && rb.velocity.x == 0;

    /// <summary>
    /// Starting with an empty delegate lets the event be raised when nothing has subscribed.
    /// </summary>
    public static event EventHandler<WallTriggerEnterEventArgs> WallTriggerEnterEvent = delegate { };

    private void Update()
    {
        // Skipped until Init has cached the Rigidbody.
        if (rb != null)
        {
            transform.up = Vector3.Slerp(transform.up, rb.velocity, SingletonScriptableObject<Config>.Instance.ballRotationSpeed * Time.deltaTime);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // The punch only starts at rest scale, so contacts during a running punch do not stack
        // scale changes.
        if (transform.localScale == Vector3.one)
        {
            transform.DOPunchScale(Vector3.one * AnimationScaleRatio, AnimationTime);
        }
        if (collision.gameObject.layer == WallLayer)
        {
            // Negating the z angle mirrors the ball's tilt when it bounces off a wall.
            transform.rotation = Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, -transform.rotation.eulerAngles.z));
            WallTriggerEnterEvent(this, new WallTriggerEnterEventArgs { position = collision.contacts[0].point });
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (transform.localScale == Vector3.one)
        {
            transform.DOPunchScale(Vector3.one * AnimationScaleRatio, AnimationTime);
        }
    }

    public void Init(Player player, Play play)
    {
        base.Init();
        rb = GetComponent<Rigidbody>();
        vfxController = GetComponent<BallVFXController>();
        vfxController.Init(this, player, play);
    }

    public void Show(Vector3 point)
    {
        base.Show();
        MoveTo(point);
        vfxController.Show();
    }

    public void Show(Transform point)
    {
        Show(point.position);
    }

    public override void Hide()
    {
        base.Hide();
        if (vfxController != null)
        {
            vfxController.Hide();
        }
    }
    public void MoveTo(Vector3 point)
    {
        transform.position = point;
        // Restoring scale one lets the punch in the collision handlers play again.
        transform.localScale = Vector3.one;
    }

    public void MoveTo(Transform point)
    {
        MoveTo(point.position);
    }

    public void Throw(Vector3 force)
    {
        rb.Reset();
        rb.AddForce(force, ForceMode.Force);
    }
}
