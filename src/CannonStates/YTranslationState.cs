/*
 * Moves an idle cannon up and down around its stored yPosition and turns its body each frame.
 * Translation bounces between yPosition plus and minus half the configured Y translation distance.
 * Rotation spins one way when the angle list is empty; otherwise it reverses when the body's local
 * z angle enters the band between the two limits. Unlike RotationState, this state keeps the
 * turning direction in its own field rather than on the cannon data.
 */
using UnityEngine;

namespace CannonStates
{
    public class YTranslationState : IdleState
    {
        /// <summary>
        /// Starts at the enum's default value until a bound is reached; any value other than Up
        /// moves the cannon down.
        /// </summary>
        private Direction currentDirection;
        private int rotationSign = 1;

        public YTranslationState() { }

        public override void Enter()
        {
            base.Enter();
        }

        public override void Play()
        {
            base.Play();
            Translate();
            Rotate();
        }

        public override void Exit()
        {
            base.Exit();
        }

        private void Translate()
        {
            if (transform.position.y >= cannon.yPosition + SingletonScriptableObject<Config>.Instance.cannonYTranslationDistance / 2f)
            {
                currentDirection = Direction.Down;
            }
            if (transform.position.y <= cannon.yPosition - SingletonScriptableObject<Config>.Instance.cannonYTranslationDistance / 2f)
            {
                currentDirection = Direction.Up;
            }
            var directionValue = currentDirection == Direction.Up ? 1 : -1;
            transform.Translate(new Vector3(0f, directionValue * SingletonScriptableObject<Config>.Instance.cannonTranslationSpeed * Time.deltaTime, 0f));
        }

        private void Rotate()
        {
            if (cannon.angles == null)
            {
                return;
            }
            if (cannon.angles.Length == 0)
            {
                body.Rotate(new Vector3(0f, 0f, SingletonScriptableObject<Config>.Instance.cannonRotationSpeed * Time.deltaTime));
            }
            else
            {
                // Unity reports the euler z angle in the range 0 to 360, so a tilt of -20 degrees
                // reads 340. With angles {45, 30}, the band from 45 to 330 lies outside both
                // limits, and while the angle is inside it the sign is flipped.
                if (rotationSign == 1 &&
                    body.localRotation.eulerAngles.z > cannon.angles[0] &&
                    body.localRotation.eulerAngles.z < 360f - cannon.angles[1])
                {
                    rotationSign = -1;
                }
                else if (rotationSign == -1 &&
                    body.localRotation.eulerAngles.z < 360f - cannon.angles[1] &&
                    body.localRotation.eulerAngles.z > cannon.angles[0])
                {
                    rotationSign = 1;
                }
                body.Rotate(new Vector3(0f, 0f, rotationSign * SingletonScriptableObject<Config>.Instance.cannonRotationSpeed * Time.deltaTime));
            }
        }
    }
}
