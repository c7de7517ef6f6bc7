/// <summary>
/// Transition that runs several transitions in array order. It reports a missing target if the
/// array is null or any entry reports one.
/// </summary>
public class MultiState : IStateTransition, IValidateTarget
{
  public IStateTransition[] stateArr;

  public void Transition()
  {
    foreach (IStateTransition item in stateArr)
    {
      item.Transition();
    }
  }

  public bool IsMissingTarget()
  {
    if (stateArr == null)
      return true;

    foreach (var item in stateArr)
    {
      if (item.IsMissingTarget())
        return true;
    }

    return false;
  }
}
