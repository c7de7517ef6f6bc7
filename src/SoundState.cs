/*
 * Transition that plays sound through SoundManager at volumeScale, which the inspector limits to 0
 * to 1.
 */
using UnityEngine;
public class SoundState : IStateTransition, IValidateTarget
{
  public Sound sound;

  [Range(0, 1)] public float volumeScale = 1f;

  public void Transition()
  {
    SoundManager.Instance.PlaySound(sound, volumeScale);
  }

  public bool IsMissingTarget() => false;
}
