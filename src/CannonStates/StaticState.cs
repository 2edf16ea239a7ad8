/*
 * A cannon idle state that adds nothing to the inherited idle behaviour, so the cannon neither
 * moves nor turns.
 */
namespace CannonStates
{
    public class StaticState : IdleState
    {
        public StaticState() { }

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
    }
}
