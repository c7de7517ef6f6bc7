/*
 * Transition that tweens its target's local rotation to the given Euler angles over duration,
 * taking the shortest way round.
 */
using DG.Tweening;
using UnityEngine;

public class RotationState : TargetedState<Transform>
{
  public Vector3 rotation;

  public float duration;

  public override void Transition()
  {
    target.DOLocalRotate(rotation, duration, RotateMode.Fast);
  }
}
