/*
 * Turns an idle cannon's body each frame after the inherited idle behaviour runs, at the
 * configured rotation speed times frame time. A Rotation360 cannon spins in the direction of
 * cannon.sign; any other type sweeps between two limits and keeps its angle and direction on the
 * cannon data.
 */
using UnityEngine;

namespace CannonStates
{
    public class RotationState : IdleState
    {
        public RotationState() { }

        public override void Enter()
        {
            base.Enter();
        }

        public override void Play()
        {
            base.Play();
            Rotate();
        }

        public override void Exit()
        {
            base.Exit();
        }

        private void Rotate()
        {
            if (cannon.angles == null)
            {
                return;
            }
            if (cannon.cannonType == CannonType.Rotation360)
            {
                body.Rotate(new Vector3(0f, 0f, cannon.sign * SingletonScriptableObject<Config>.Instance.cannonRotationSpeed * Time.deltaTime));
            }
            else
            {
                cannon.currentAngle += cannon.sign * SingletonScriptableObject<Config>.Instance.cannonRotationSpeed * Time.deltaTime;
                // angles[0] limits the positive swing and angles[1] limits the negative swing,
                // given as a positive number. With {45, 30}, sign flips to -1 once currentAngle
                // reaches 45 and back to 1 once it falls to -30.
                if (cannon.sign == 1 && cannon.currentAngle >= cannon.angles[0])
                {
                    cannon.sign = -cannon.sign;
                }
                if (cannon.sign == -1 && -cannon.currentAngle >= cannon.angles[1])
                {
                    cannon.sign = -cannon.sign;
                }
                body.rotation = Quaternion.Euler(new Vector3(body.rotation.eulerAngles.x, body.rotation.eulerAngles.y, cannon.currentAngle));
            }
        }
    }
}
