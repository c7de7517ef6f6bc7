/// <summary>
/// Transition that asks RoomNavigator to move using roomTransition; it never reports a missing
/// target.
/// </summary>
public class RoomTrasitionState : IStateTransition, IValidateTarget
{
  public RoomNavigationData roomTransition;

  public void Transition()
  {
    RoomNavigator.Instance.Move(roomTransition);
  }

  public bool IsMissingTarget()
  {
    return false;
  }
}
