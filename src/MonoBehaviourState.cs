/*
 * Base for states that live as components on a MonoBehaviourStateMachine's object; Enter and Exit
 * hook and unhook listeners, so overrides should call the base, and the Play hooks run each frame.
 */
using UnityEngine;

public abstract class MonoBehaviourState : MonoBehaviour
{
    public virtual void Enter()
    {
        AddListeners();
    }
    public virtual void Exit()
    {
        RemoveListeners();
    }
    public virtual void Play() { }
    public virtual void FixedPlay() { }
    public virtual void LatePlay() { }

    protected virtual void AddListeners() { }
    protected virtual void RemoveListeners() { }
}
