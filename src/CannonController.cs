/*
 * Controls one cannon: its Cannon data, its renderers and collider, and a state machine whose
 * states come from CannonStates. CannonsController creates it and calls Init, which caches
 * components and parks the cannon in the disabled state. MoveToIdleState later loads spawn data,
 * places the cannon and enters the idle state that matches the cannon type. When a layer-8
 * collider touches a cannon that holds no ball, the hit goes to the current state, which may call
 * SetBallController to take the ball in. IsActive means a ball is held; IsDisabled means the
 * disabled state is current.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using DG.Tweening;

public class CannonController : MonoBehaviourStateMachine
{
    /// <summary>
    /// Shared by all cannons and initialised with an empty delegate, so raising it needs no null
    /// check.
    /// </summary>
    public static event EventHandler TriggerEnterEvent = delegate { };

    public Cannon cannon = new Cannon();

    public Transform body;
    public Renderer bodyRend;

    public CannonUIController uiController;
    public CannonVFXController vfxController;

    [HideInInspector] public Collider col;
    [HideInInspector] public Rigidbody rb;
    [HideInInspector] public List<Renderer> rends;

    [HideInInspector] public BallController ballController;
    [HideInInspector] public Play play;

    public bool IsActive => ballController != null;
    /// <summary>
    /// Reads the current state, so it is only meaningful once Init has entered the disabled state.
    /// </summary>
    public bool IsDisabled => currentState.GetType() == typeof(CannonStates.DisableState);
    public float Height => transform.position.y;

    private void OnTriggerEnter(Collider collider)
    {
        // Only layer-8 colliders count as hits, and a cannon that already holds a ball ignores
        // further hits.
        if (collider.gameObject.layer == 8 && ballController == null)
        {
            // Raised before the state reacts, and only for a hit that it takes: every state ignores
            // a hit outside the visible area.
            if (CameraController.Instance.IsVisible(transform.position))
            {
                TriggerEnterEvent(this, null);
            }

            (CurrentState as CannonStates.BaseState).OnBallTriggerEnter(collider.GetComponent<BallController>());
        }
    }

    public void Init()
    {
        col = GetComponent<Collider>();
        rb = GetComponent<Rigidbody>();

        rends = GetComponentsInChildren<Renderer>().ToList();

        if (uiController != null)
        {
            uiController.Init(cannon);
        }

        if (vfxController != null)
        {
            vfxController.Init();
        }

        // Starting disabled puts a new cannon straight into the pool that CannonsController.Spawn
        // draws from.
        ToDisableState();
    }

    public void SetBallController(BallController ballController)
    {
        this.ballController = ballController;

        // The held ball is hidden and moved onto the cannon. IdleState.Play then keeps it pinned
        // there on each tick.
        this.ballController.Hide();
        this.ballController.MoveTo(transform);

        vfxController.ShowOutlines(play);
        vfxController.StartWobble();
    }

    public void ToIdleState()
    {
        // Rotation and Rotation360 share RotationState, Chest shares ObstacleState, and any type
        // not listed falls back to plain IdleState.
        switch (cannon.cannonType)
        {
            case CannonType.Static:
                ChangeState<CannonStates.StaticState>();
                break;
            case CannonType.XTranslation:
                ChangeState<CannonStates.XTranslationState>();
                break;
            case CannonType.YTranslation:
                ChangeState<CannonStates.YTranslationState>();
                break;
            case CannonType.Blink:
                ChangeState<CannonStates.BlinkState>();
                break;
            case CannonType.Auto:
                ChangeState<CannonStates.AutoState>();
                break;
            case CannonType.Obstacle:
                ChangeState<CannonStates.ObstacleState>();
                break;
            case CannonType.Rotation:
                ChangeState<CannonStates.RotationState>();
                break;
            case CannonType.Rotation360:
                ChangeState<CannonStates.RotationState>();
                break;
            case CannonType.Chest:
                ChangeState<CannonStates.ObstacleState>();
                break;
            case CannonType.Fixed:
                ChangeState<CannonStates.FixedState>();
                break;
            default:
                ChangeState<CannonStates.IdleState>();
                break;
        }
    }

    public void MoveToIdleState(Cannon cannon)
    {
        this.cannon.Init(cannon);

        if (uiController != null)
        {
            uiController.Show();
        }

        // The cannon is placed at the spawn coordinates with z fixed at 0.
        transform.position = new Vector3(cannon.xPosition, cannon.yPosition, 0f);

        // Keeps the body's yaw but clears any x or z tilt, and resets scale, undoing rotation or
        // punch tweens left from an earlier use of this pooled cannon.
        body.rotation = Quaternion.Euler(new Vector3(0f, body.eulerAngles.y, 0f));
        transform.localScale = Vector3.one;

        ToIdleState();
    }

    public void MoveToIdleState(Cannon cannon, Play play)
    {
        // play is set before the state changes because idle-state ticks and hit handling read it.
        this.play = play;

        MoveToIdleState(cannon);
    }

    public void ToThrowState()
    {
        ChangeState<CannonStates.ThrowState>();
    }

    public void ToDisableState()
    {
        ChangeState<CannonStates.DisableState>();
    }

    public void ToPreviousState()
    {
        Return();
    }

    public void Toggle(bool isActive)
    {
        // Disabling the collider stops trigger hits, so a cannon switched off here cannot catch
        // the ball; BlinkState uses this to flicker.
        col.enabled = isActive;
        rends.SetActive(isActive);

        if (uiController == null)
        {
            return;
        }

        if (isActive)
        {
            uiController.Show();
        }
        else
        {
            uiController.Hide();
        }
    }
}
