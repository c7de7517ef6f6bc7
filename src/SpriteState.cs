/*
 * Transition that swaps the sprite of its target UI Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteState : TargetedState<Image>
{
  public Sprite sprite;

  public override void Transition()
  {
    target.sprite = sprite;
  }
}
