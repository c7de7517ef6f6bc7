/*
 * State transition that activates or deactivates its target GameObject to match isEnable.
 */
using UnityEngine;

public class GameObjectEnableState : TargetedState<GameObject>
{
  public bool isEnable;

  public override void Transition()
  {
    target.SetActive(isEnable);
  }
}
