namespace Calsaza
{
    /// <summary>
    /// Any stands for every state in a transition's FromState or ToState.
    /// </summary>
    public enum State
    {
        Any,
        On,
        Off
    }
}
