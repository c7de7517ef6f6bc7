using System.Collections;
using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Toggles an object between on and off by playing one of two timelines on each tap.
/// </summary>
public class Tapable : MonoBehaviour, ITapable
{
    private PlayableDirector playableDirector;
    public PlayableAsset toOnState;
    public PlayableAsset toOffState;
    private BoxCollider tapCollider;

    public bool State {get; set;}

    void Start()
    {
        State = false;
        playableDirector = GetComponent<PlayableDirector>();
        tapCollider = GetComponent<BoxCollider>();
    }

    public void Tap()
    {
        if (State)
        {
            playableDirector.playableAsset = toOffState;
        }
        else
        {
            playableDirector.playableAsset = toOnState;
        }
        // The asset is picked from the old state before it flips, so the first tap plays
        // toOnState.
        State = !State;
        playableDirector.Play();
        StartCoroutine(ColliderDebounce());
    }

    private IEnumerator ColliderDebounce() {
        // The collider is off for half a second, so repeated taps cannot restart the timeline at
        // once.
        tapCollider.enabled = false;
        yield return new WaitForSeconds(0.5f);
        tapCollider.enabled = true;
    }
}
