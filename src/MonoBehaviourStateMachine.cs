/*
 * Runs one state component at a time on its own GameObject and forwards Update, FixedUpdate and
 * LateUpdate to it; ChangeState exits the old state and enters the new one, and Return swaps back
 * to the state recorded before.
 */
using UnityEngine;

public class MonoBehaviourStateMachine : MonoBehaviour
{
    protected MonoBehaviourState currentState;

    /// <summary>
    /// Stored as the type's full name so that Return can find the component again by name.
    /// </summary>
    private string previousStateName;

    public virtual MonoBehaviourState CurrentState
    {
        get
        {
            return currentState;
        }
    }

    protected void Update()
    {
        if (currentState) { currentState.Play(); }
    }
    protected void FixedUpdate()
    {
        if (currentState) { currentState.FixedPlay(); }
    }
    protected void LateUpdate()
    {
        if (currentState) { currentState.LatePlay(); }
    }

    public virtual MonoBehaviourState GetState<T>() where T : MonoBehaviourState
    {
        // States are components of this object; a missing one is added on first request and then
        // kept.
        T state = GetComponent<T>();

        if (state == null)
        {
            state = gameObject.AddComponent<T>();
        }

        return state;
    }
    public virtual MonoBehaviourState GetState(string stateName)
    {
        // Finds the component by type name, and returns null if there is none on this object or it
        // is not a MonoBehaviourState.
        return GetComponent(stateName) as MonoBehaviourState;
    }

    public virtual void ChangeState<T>() where T : MonoBehaviourState
    {
        if (this.currentState != null)
        {
            this.currentState.Exit();
            // Changing to the same type exits and re-enters that component and records it as its
            // own previous state.
            this.previousStateName = (this.currentState).GetType().ToString();
        }

        this.currentState = this.GetState<T>();

        if (this.currentState != null)
        {
            this.currentState.Enter();
        }
    }
    public virtual void Return()
    {
        if (string.IsNullOrEmpty(this.previousStateName)) { return; }

        if (this.currentState != null)
        {
            this.currentState.Exit();
        }

        string currentStateName = this.previousStateName;

        // Swapping the two names means a second Return goes back again, toggling between two
        // states.
        this.previousStateName = (this.currentState).GetType().ToString();

        this.currentState = GetState(currentStateName);

        if (this.currentState != null)
        {
            this.currentState.Enter();
        }
    }
}
