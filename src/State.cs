/*
 * Base for plain states run by StateMachine; Enter and Exit add and remove listeners, and Play is
 * an empty per-tick hook.
 */
using UnityEngine;

public class State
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

    protected virtual void AddListeners() { }
    protected virtual void RemoveListeners() { }
}
