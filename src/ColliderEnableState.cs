/*
 * State transition that enables or disables its target Collider to match isEnable.
 */
using UnityEngine;

public class ColliderEnableState : TargetedState<Collider>
{
  public bool isEnable;

  public override void Transition()
  {
    target.enabled = isEnable;
  }
}
