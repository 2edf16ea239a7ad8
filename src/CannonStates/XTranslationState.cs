/*
 * Moves an idle cannon sideways each frame, bouncing between plus and minus half the configured X
 * translation distance at the configured translation speed.
 */
using UnityEngine;

namespace CannonStates
{
    public class XTranslationState : IdleState
    {
        public XTranslationState() { }

        public override void Enter()
        {
            base.Enter();
        }

        public override void Play()
        {
            base.Play();
            Translate();
        }

        public override void Exit()
        {
            base.Exit();
        }

        private void Translate()
        {
            // The direction changes only once an edge is reached or passed, so a cannon that
            // starts outside the range first heads back into it. For a distance of 4, it turns at
            // x = 2 and x = -2.
            if (transform.position.x >= SingletonScriptableObject<Config>.Instance.cannonXTranslationDistance / 2f)
            {
                cannon.sign = -1;
            }
            if (transform.position.x <= -(SingletonScriptableObject<Config>.Instance.cannonXTranslationDistance / 2f))
            {
                cannon.sign = 1;
            }
            transform.Translate(new Vector3(cannon.sign * SingletonScriptableObject<Config>.Instance.cannonTranslationSpeed * Time.deltaTime, 0f, 0f));
        }
    }
}
