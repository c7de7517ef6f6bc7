namespace Calsaza
{
    /// <summary>
    /// One entry of StateObserver: the object and the state it must be in.
    /// </summary>
    public class ObjectState
    {
        public IStateful obj;
        public State stateName;
    }
}
