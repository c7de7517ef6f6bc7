using UnityEngine.Events;

/// <summary>
/// An old-style state machine; observers get the source, the state left and the state entered.
/// </summary>
public interface IStatefulOld
{
    StateNames CurrentState { get; }
    void RegisterObserver(UnityAction<IStatefulOld, StateNames, StateNames> onStateChange);
}
