/*
 * Transition that tweens its target to a local position over duration.
 */
using DG.Tweening;
using UnityEngine;

public class PositionState : TargetedState<Transform>
{
  public Vector3 position;

  public float duration;

  public override void Transition()
  {
    target.DOLocalMove(position, duration);
  }
}
