/// <summary>
/// An entry of StatefulObjectOld: the state, the one after it, what entering it does and its sound.
/// </summary>
public struct StateStruct
{
    public StateNames ThisState;
    public StateNames NextState;
    public IStateTransition state;
    public Sound sound;
}

/// <summary>
/// An entry of ConditionalStatefulObject: the next state depends on the condition's source.
/// </summary>
public struct StateConditionalStruct
{
    public StateNames ThisState;
    public StateNames NextIfTrueState;
    public StateNames NextIfFalseState;
    public IStateTransition state;
    public Sound sound;
}
