/*
 * Plays a sound when the stateful component on this GameObject moves between a listed pair of
 * states. It subscribes in Start, so that component must already have run InitAwake. When several
 * entries match, the first one's sound plays.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransitionSound : MonoBehaviour
{
    IStatefulOld stateful;

    [SerializeField] List<SoundTransition> transitions = new List<SoundTransition>();

    void Start()
    {
        stateful = GetComponent<IStatefulOld>();
        stateful.RegisterObserver(OnStateChange);
    }

    private void OnStateChange(IStatefulOld stateObj, StateNames fromState, StateNames toState)
    {
        var transition = transitions.Find(t => t.fromState == fromState && t.toState == toState);
        if (transition != null)
            SoundManager.Instance.PlaySound(transition.sound);
    }
}
