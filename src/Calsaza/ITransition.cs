/*
 * A transition takes an object from FromState to ToState over Duration, and each of its actions
 * gets a duration through DoAction and SetMaxDuration.
 */
namespace Calsaza
{
    public interface ITransition
    {
        State FromState { get; }
        State ToState { get; }
        float Duration { get; }
        void DoTransition();
    }

    public interface ITransitionAction
    {
        void DoAction(float duration);
        void SetMaxDuration(float duration);
    }
}
