/// <summary>
/// Transition that sets whether the target stateful object ignores taps.
/// </summary>
public class IgnoreTapState : TargetedState<StatefulObjectOld>
{
  public bool ignoreTap;

  public override void Transition()
  {
    target.ignoreTap = ignoreTap;
  }
}
