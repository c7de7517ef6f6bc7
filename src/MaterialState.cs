/*
 * Transition that assigns material to the target renderer's shared material slot.
 */
using UnityEngine;

public class MaterialState : TargetedState<MeshRenderer>
{
  public Material material;

  public override void Transition()
  {
    target.sharedMaterial = material;
  }
}
