/*
 * Base for transitions that act on one assigned target; it reports a missing target while target
 * is null.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class TargetedState<T> : IStateTransition, IValidateTarget where T : class
{
  public T target;

  public abstract void Transition();

  public bool IsMissingTarget() => target == null;
}
