/*
 * Behaviour states for a cannon. Each is a component on the cannon's game object that finds its
 * CannonController in Awake and works through forwarding properties on the controller's data,
 * effects and held ball. IdleState shows the cannon, re-enables the collider after a short delay
 * and keeps a held ball at the cannon's position on each tick. AutoState, BlinkState, FixedState
 * and ObstacleState extend it. OnBallTriggerEnter is each state's reaction to a hit: IdleState
 * takes the ball in, AutoState also punches and throws, ObstacleState disables the cannon, and
 * DisableState does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

namespace CannonStates
{
    public class BaseState : MonoBehaviourState
    {
        protected CannonController cannonController;

        protected bool HasBallController => cannonController != null && ballController != null;

        protected Cannon cannon => cannonController.cannon;
        protected Transform body => cannonController.body;
        protected CannonUIController uiController => cannonController.uiController;
        protected CannonVFXController vfxController => cannonController.vfxController;
        protected Collider col => cannonController.col;
        protected Rigidbody rb => cannonController.rb;
        protected List<Renderer> rends => cannonController.rends;
        /// <summary>
        /// Writable so that DisableState can release the held ball on the controller itself.
        /// </summary>
        protected BallController ballController { get => cannonController.ballController; set => cannonController.ballController = value; }
        protected Play play => cannonController.play;

        private void Awake()
        {
            cannonController = GetComponent<CannonController>();
        }

        public override void Enter()
        {
            base.Enter();
        }

        public override void Exit()
        {
            base.Exit();
        }

        public virtual void OnBallTriggerEnter(BallController ballController)
        {

        }
    }

    public class DisableState : BaseState
    {
        public override void Enter()
        {
            base.Enter();

            // Deactivating the game object also stops coroutines running on it, and IsDisabled now
            // reads true, so the cannon counts as free for reuse.
            gameObject.SetActive(false);

            // Clearing the ball makes IsActive false again, so the cannon accepts a ball after its
            // next spawn.
            ballController = null;
        }

        public override void Exit()
        {
            base.Exit();
        }
    }

    public class AutoState : IdleState
    {
        public override void Enter()
        {
            base.Enter();
        }

        public override void Play()
        {
            base.Play();
        }

        public override void Exit()
        {
            base.Exit();
        }

        /// <summary>
        /// Does not call the base. It repeats the visibility check, takes the ball, and then after
        /// a 0.3-scale punch lasting 0.3 seconds moves to ThrowState on its own.
        /// </summary>
        public override void OnBallTriggerEnter(BallController ballController)
        {
            if (!CameraController.Instance.IsVisible(transform.position))
            {
                return;
            }

            vfxController.ShowCollisionPS(ballController.transform.position);

            cannonController.SetBallController(ballController);

            transform.DOPunchScale(Vector3.one * 0.3f, 0.3f, 10, 1f).OnComplete(() =>
            {
                cannonController.ToThrowState();
            });
        }
    }

    public class BlinkState : IdleState
    {
        public override void Enter()
        {
            base.Enter();

            StartCoroutine(BlinkingRoutine());
        }

        public override void Exit()
        {
            base.Exit();

            // Restores a visible cannon with its collider enabled and turns the shadow off, since
            // the routine may have been stopped mid-blink while hidden.
            StopAllCoroutines();

            cannonController.Toggle(true);
            cannonController.vfxController.SetShadowActive(false);
        }

        public override void OnBallTriggerEnter(BallController ballController)
        {
            // The base takes the ball only when the cannon is visible, but the blinking stops and
            // the cannon is shown even when the base ignored the hit.
            base.OnBallTriggerEnter(ballController);

            StopAllCoroutines();

            cannonController.Toggle(true);
            cannonController.vfxController.SetShadowActive(false);
        }

        private IEnumerator BlinkingRoutine()
        {
            gameObject.SetActive(true);

            // Every cannonBlinkSecs the collider and renderers flip together, so the cannon can
            // only be hit in its visible phases; the shadow is switched on at each flip.
            while (gameObject.activeInHierarchy)
            {
                yield return new WaitForSeconds(Config.Instance.cannonBlinkSecs);

                cannonController.Toggle(!col.enabled);
                cannonController.vfxController.SetShadowActive(true);
            }
        }
    }

    public class FixedState : IdleState
    {
        public override void Enter()
        {
            base.Enter();
            StartCoroutine(RotationRoutine());
        }

        public override void Play()
        {
            base.Play();
        }

        public override void Exit()
        {
            base.Exit();

            StopAllCoroutines();
            // Resets the scale before the cannon is reused.
            transform.localScale = Vector3.one;
        }

        public override void OnBallTriggerEnter(BallController ballController)
        {
            base.OnBallTriggerEnter(ballController);
        }

        private IEnumerator RotationRoutine()
        {
            while (gameObject.activeInHierarchy)
            {
                // Sweeps between angles[0] and 360 minus angles[1], reversing sign at the bounds,
                // and rotates in cannonFixedRotationAngle degree steps each cannonFixedSecs.
                if (cannon.sign == 1)
                {
                    // With angles of 30 and 30, turning up flips at z 30; turning down wraps past
                    // 0 to 359 and flips at 330. The body therefore swings through 0 between -30
                    // and +30 degrees.
                    if (body.localRotation.eulerAngles.z >= cannon.angles[0])
                    {
                        if (body.localRotation.eulerAngles.z < 360 - cannon.angles[1])
                        {
                            cannon.sign = -1;
                        }
                    }
                }
                else if (cannon.sign == -1)
                {
                    if (body.localRotation.eulerAngles.z <= 360 - cannon.angles[1])
                    {
                        if (body.localRotation.eulerAngles.z > cannon.angles[0])
                        {
                            cannon.sign = 1;
                        }
                    }
                }

                body.rotation = Quaternion.Euler(body.rotation.eulerAngles.x, body.rotation.eulerAngles.y, body.rotation.eulerAngles.z + cannon.sign * Config.Instance.cannonFixedRotationAngle);

                yield return new WaitForSeconds(Config.Instance.cannonFixedSecs);
            }
        }
    }

    public class IdleState : BaseState
    {
        /// <summary>
        /// Seconds during which the collider stays off after the state is entered, so no hit
        /// registers in that window.
        /// </summary>
        const float WAITING_TIME = 0.5f;

        public override void Enter()
        {
            base.Enter();

            // Reactivates the game object, which DisableState deactivated.
            gameObject.SetActive(true);

            vfxController.HideOutlines();

            StartCoroutine(EnableColliderRoutine());
        }

        public override void Play()
        {
            base.Play();

            if (cannonController != null && ballController != null)
            {
                // Keeps a held ball on the cannon even while the cannon moves.
                ballController.transform.position = transform.position;
            }
        }

        public override void Exit()
        {
            base.Exit();

            StopAllCoroutines();

            vfxController.StopWobble();
        }

        public override void OnBallTriggerEnter(BallController ballController)
        {
            if (!CameraController.Instance.IsVisible(transform.position))
            {
                return;
            }

            cannonController.SetBallController(ballController);
        }

        private IEnumerator EnableColliderRoutine()
        {
            col.enabled = false;
            yield return new WaitForSeconds(WAITING_TIME);
            col.enabled = true;
        }
    }

    public class ObstacleState : IdleState
    {
        public override void Enter()
        {
            base.Enter();

            // Kills tweens left on the transform from an earlier use before starting new ones.
            transform.DOKill();

            if (cannon.cannonType == CannonType.Chest)
            {
                // SetLoops(-1) repeats the small 0.1-scale, one-second punch indefinitely, so the
                // chest pulses for as long as it is in this state.
                transform.DOPunchScale(Vector3.one * 0.1f, 1f, 1, 1f).SetLoops(-1);
            }
            else
            {
                Rotate();
            }
        }

        public override void Play()
        {
            base.Play();

            ShowState();
        }

        public override void Exit()
        {
            base.Exit();
        }

        public override void OnBallTriggerEnter(BallController ballController)
        {
            if (!CameraController.Instance.IsVisible(transform.position))
            {
                return;
            }

            // The comparison uses the enum's underlying values, so the burst shows only for states
            // whose value is above Noir.
            if (play.CurrentBallState > BallState.Noir)
            {
                vfxController.ShowCollisionPS(ballController.transform.position);
            }

            // Any hit while visible disables the obstacle, with or without a burst, and so returns
            // it to the pool.
            cannonController.ToDisableState();
        }

        private void ShowState()
        {
            // A chest's idle effect stops once the play has keys; every other case keeps the idle
            // effect playing.
            if (play.HasKeys && cannon.cannonType == CannonType.Chest)
            {
                vfxController.StopIdlePS();
            }
            else
            {
                vfxController.PlayIdlePS();
            }
        }

        private void Rotate()
        {
            // Each punch lasts a random 1 to 3 seconds and re-arms itself on completion. The chain
            // ends at the first completion after the object has been deactivated.
            transform.DOPunchRotation(Utility.GetRandomVector3(7.5f), UnityEngine.Random.Range(1f, 3f), 8, 1f).OnComplete(() =>
            {
                if (gameObject.activeInHierarchy)
                {
                    Rotate();
                }
            });
        }
    }
}
