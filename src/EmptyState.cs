/*
 * No-op transition for states that need no effect; it never reports a missing target.
 */
using UnityEngine;

public class EmptyState : IStateTransition, IValidateTarget
{
  public void Transition()
  {
  }

  public bool IsMissingTarget() => false;
}
