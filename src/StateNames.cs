/// <summary>
/// The states of the old-style machines, as IStatefulOld.CurrentState reports them.
/// </summary>
public enum StateNames
{
    Start,
    Rotatated
}
