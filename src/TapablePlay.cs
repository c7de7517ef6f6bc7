using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Plays the PlayableDirector on this same object when tapped.
/// </summary>
public class TapablePlay : MonoBehaviour, ITapable
{
    private PlayableDirector playableDirector;
    // Start is called before the first frame update
    void Start()
    {
        // Requires a PlayableDirector on this object; Tap will throw otherwise.
        playableDirector = GetComponent<PlayableDirector>();
    }

    public void Tap()
    {
        Debug.Log("TAP!");
        playableDirector.Play();
    }
}
