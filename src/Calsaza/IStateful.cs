using UnityEngine.Events;

namespace Calsaza
{
    /// <summary>
    /// Observers get the source, the from state and the to state.
    /// </summary>
    public interface IStateful
    {
        State CurrentState { get; }
        void Transition();
        void Transition(State newState);
        void RegisterObserver(UnityAction<IStateful, State, State> onStateChange);
    }
}
