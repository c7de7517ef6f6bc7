using System.Collections.Generic;
using UnityEngine;

public class TransitionSound : MonoBehaviour
{
    IStatefulOld stateful;

    List<SoundTransition> transitions;

    void Start()
    {
        // Needs an IStatefulOld on the same GameObject whose event already exists when this Start
        // runs.
        stateful = GetComponent<IStatefulOld>();
        stateful.RegisterObserver(OnStateChange);
    }

    private void OnStateChange(IStatefulOld stateObj, StateNames fromState, StateNames toState)
    {

    }
}
