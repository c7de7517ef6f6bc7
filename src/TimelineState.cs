/*
 * Transition that plays the target director with playableAsset when one is set, and otherwise with
 * the director's own assigned asset.
 */
using UnityEngine;
using UnityEngine.Playables;

public class TimelineState : TargetedState<PlayableDirector>
{
  public PlayableAsset playableAsset;

  public override void Transition()
  {
    if (playableAsset != null)
      target.Play(playableAsset);
    else
      target.Play();
  }
}
