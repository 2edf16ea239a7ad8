/*
 * Camera states for CameraController's state machine. Each state finds the controller on the same
 * game object in Awake and reads or writes its target, offset and camera through forwarding
 * properties, so the states keep no copies of that data. FollowState raises the offset by the
 * play's camera speed on each late-play tick and eases the camera toward the resulting target
 * position. StaticState adds nothing to the base behaviour, so the camera stays where it was
 * placed.
 */
using UnityEngine;

namespace CameraStates
{
    public class BaseState : MonoBehaviourState
    {
        protected CameraController cameraController;

        protected Vector3 TargetPosition => cameraController.TargetPosition;
        protected Camera cam => cameraController.cam;
        protected Transform target => cameraController.target;
        protected Vector3 currentOffset { get => cameraController.currentOffset; set => cameraController.currentOffset = value; }
        /// <summary>
        /// Needs CameraController.play to have been set through SetPlay before FollowState ticks.
        /// </summary>
        protected float speed => cameraController.play.cameraSpeed;

        private void Awake()
        {
            cameraController = GetComponent<CameraController>();
        }

        public override void Enter()
        {
            base.Enter();
        }

        public override void Exit()
        {
            base.Exit();
        }
    }

    public class FollowState : BaseState
    {
        private Vector3 currentVelocity;

        /// <summary>
        /// Cached after the first successful lookup on the target and not looked up again while it
        /// is set.
        /// </summary>
        private BallController ballController;

        public override void Enter()
        {
            base.Enter();
        }

        public override void LatePlay()
        {
            base.LatePlay();

            // The offset grows on every tick, including ticks where FollowTarget returns early, so
            // the target position keeps climbing with time.
            currentOffset += new Vector3(0f, speed, 0f);

            FollowTarget();
        }

        public override void Exit()
        {
            base.Exit();
        }

        private void FollowTarget()
        {
            if (target == null)
            {
                return;
            }

            if (ballController == null)
            {
                ballController = target.GetComponent<BallController>();
            }

            if (ballController != null)
            {
                // The camera holds still while the ball is stopped or falling.
                if (ballController.IsStopped || ballController.IsFalling)
                {
                    return;
                }
            }

            // currentVelocity carries over between frames, which SmoothDamp needs in order to ease
            // in and out over roughly 0.3 seconds.
            transform.position = Vector3.SmoothDamp(transform.position, TargetPosition, ref currentVelocity, 0.3f);
        }
    }

    public class StaticState : BaseState
    {
        public override void Enter()
        {
            base.Enter();
        }

        public override void Exit()
        {
            base.Exit();
        }
    }
}
