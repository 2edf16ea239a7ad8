/*
 * Fires the held ball as soon as the state is entered, plays the shot feedback, and hands control
 * straight back to the idle state.
 */
using DG.Tweening;
using UnityEngine;

namespace CannonStates
{
    public class ThrowState : BaseState
    {
        public ThrowState() { }

        public override void Enter()
        {
            base.Enter();
            ThrowBall();
        }

        public override void Exit()
        {
            base.Exit();
        }

        private void ThrowBall()
        {
            if (ballController != null)
            {
                SingletonMonoBehaviour<AudioSystem>.Instance.Play("OnCannonThrow", AudioLayer.Cannon);
                // The ball appears a quarter unit above the body and is pushed along the body's up
                // axis, so the cannon's current rotation sets the shot direction.
                ballController.Show(body.transform.position + new Vector3(0f, 0.25f, 0f));
                ballController.Throw(body.up * SingletonScriptableObject<Config>.Instance.cannonForce);
            }
            ballController = null;
            transform.DOPunchScale(Vector3.one * 0.3f, 0.3f, 10);
            var randomValue = Random.Range(-15, 15);
            body.DOPunchRotation(body.right * randomValue, 0.3f, 10);
            vfxController.ShowSmokePS();
            cannonController.ToIdleState();
        }
    }
}
