/*
 * Transition that sets the color of its target UI Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteColorState : TargetedState<Image>
{
  public Color color;

  public override void Transition()
  {
    target.color = color;
  }
}
