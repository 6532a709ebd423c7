using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the components driven by a finite state machine. Start builds the states through
/// InitStates; Update runs the current state's during handler every frame.
/// </summary>
public abstract class AbstractFSMBehaviour : MonoBehaviour
{
    protected IState currentState;

    private List<IState> states = new List<IState>();

    public virtual void Start()
    {
        InitStates();
    }

    public virtual void Update()
    {
        if (currentState != null)
        {
            currentState.OnDuring();
        }
    }

    public virtual void OnDestroy()
    {
        states.Clear();
    }

    public virtual void OnDrawGizmos()
    {
    }

    /// <summary>
    /// Subclasses create and register their states here, after calling the base.
    /// </summary>
    public virtual void InitStates()
    {
    }

    protected void RegisterState(BaseState state)
    {
        if (state != null && !states.Contains(state))
        {
            states.Add(state);
        }
    }

    /// <summary>
    /// Exits the current state, makes the new one current, then enters it. The new state is
    /// current before its enter handler runs, so that handler may switch again. Null is ignored.
    /// </summary>
    protected void SwitchState(IState newState)
    {
        if (newState == null)
            return;

        IState oldState = currentState;
        if (oldState != null)
        {
            oldState.OnExit();
        }

        currentState = newState;
        newState.OnEnter();
    }
}
