/*
 * Base for tappable objects that step through named states. Initialisation has two phases:
 * InitAwake creates the change event and InitStart sets CurrentState to startState; both are
 * skipped once InitStart has finished. A tap, unless ignoreTap is set, asks the subclass for the
 * next state and switches CurrentState to it. It then runs that state's transition and sound and
 * notifies observers with the old and new state.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;

public abstract class StatefulBase<TState> : SerializedMonoBehaviour, ITapable, IStatefulOld, IInit
{
    public StateNames startState = StateNames.Start;
    public StateNames CurrentState { get; protected set; }

    protected StateChangeEvent onStateChangeEvent;

    protected bool isInitialised = false;

    public bool ignoreTap = false;

    public void InitAwake()
    {
        if (isInitialised)
            return;

        onStateChangeEvent = new StateChangeEvent();
    }

    public void Tap()
    {
        if (!ignoreTap)
            Transition();
    }

    public void InitStart()
    {
        if (isInitialised)
            return;

        CurrentState = startState;
        isInitialised = true;
    }

    protected abstract StateNames DetermineNextState();
    protected abstract void PlaySound();
    protected abstract IStateTransition GetTransition();

    /// <summary>
    /// Needs InitAwake to have run first, because the event is created there.
    /// </summary>
    public void RegisterObserver(UnityAction<IStatefulOld, StateNames, StateNames> onStateChange)
    {
        onStateChangeEvent.AddListener(onStateChange);
    }

    private void OnDestroy()
    {
        onStateChangeEvent?.RemoveAllListeners();
    }

    public void Transition()
    {
        Transition(DetermineNextState());
    }

    /// <summary>
    /// Also lets callers force a given state, bypassing both DetermineNextState and ignoreTap.
    /// </summary>
    public void Transition(StateNames nextState)
    {
        StateNames fromState = CurrentState;

        // CurrentState changes first, so GetTransition and PlaySound pick the entry of the state
        // being entered.
        CurrentState = nextState;

        GetTransition().Transition();
        PlaySound();

        onStateChangeEvent.Invoke(this, fromState, nextState);
    }
}
