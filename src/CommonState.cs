/// <summary>
/// Pair of a state name and its transition. It is built implicitly from either StateStruct or
/// StateConditionalStruct by copying their ThisState and state fields, so both kinds can be handled
/// the same way.
/// </summary>
public struct CommonState
{
    public StateNames ThisState;

    public IStateTransition state;

    public static implicit operator CommonState(StateStruct stateStruct)
    {
        return new CommonState
        {
            ThisState = stateStruct.ThisState,
            state = stateStruct.state
        };
    }

    public static implicit operator CommonState(StateConditionalStruct stateStruct)
    {
        return new CommonState
        {
            ThisState = stateStruct.ThisState,
            state = stateStruct.state
        };
    }
}
