/*
 * A state's definition can be switched to over a duration, and a state variable aligns to its
 * state over one.
 */
namespace Calsaza
{
    public interface IStateDefinition
    {
        State state { get; }
        void SwitchTo(float duration);
    }

    public interface IStateVariable
    {
        void AlignToState(float duration);
    }
}
