/*
 * Keeps one registered State per runtime type and tracks the current and previous types;
 * ChangeState exits the current state and enters the new one, and Return swaps the two.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StateMachine
{
    public State CurrentState
    {
        get
        {
            // Null when no state has been chosen or the chosen type has no registered state.
            return current != null && states.ContainsKey(current) ? states[current] : null;
        }
    }

    private Type previous;
    private Type current;

    private readonly Dictionary<Type, State> states = new Dictionary<Type, State>();

    public void Register(State state)
    {
        if (state != null)
        {
            // A second state of the same type replaces the first.
            this.states[state.GetType()] = state;
        }
    }
    public void Unregister(Type type)
    {
        if (type == current)
        {
            // Moving to the base State type runs the removed state's Exit before it is dropped.
            this.ChangeState<State>();
        }

        if (this.states.ContainsKey(type))
        {
            this.states.Remove(type);
        }
    }
    public void Clear()
    {
        this.ChangeState<State>();
        this.states.Clear();
    }

    public void ChangeState<T>() where T : State
    {
        if (this.current != null && this.states.ContainsKey(this.current))
        {
            this.states[this.current].Exit();
        }

        this.previous = this.current;
        // The type is recorded even when it is unregistered; then nothing is entered and
        // CurrentState is null.
        this.current = typeof(T);

        if (this.states.ContainsKey(this.current))
        {
            this.states[this.current].Enter();
        }
    }
    public void Return()
    {
        if (this.previous == null || this.current == null)
        {
            return;
        }

        // Both types must still be registered, because the dictionary is indexed directly.
        this.states[this.current].Exit();

        Type currentType = this.current;
        this.current = this.previous;
        this.previous = currentType;

        this.states[this.current].Enter();
    }
}
