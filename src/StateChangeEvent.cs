/*
 * Event carrying the stateful object, its previous state and its new state.
 */
using UnityEngine.Events;

public class StateChangeEvent : UnityEvent<IStatefulOld, StateNames, StateNames>
{
}
