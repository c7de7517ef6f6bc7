/*
 * Stateful object whose next state depends on another stateful source. On each transition it looks
 * up the entry for the current state in objectStates. It then picks NextIfTrueState when
 * sourceOfState is currently in trueState, and NextIfFalseState otherwise. StatefulBase sets the
 * order: it computes the next state, switches CurrentState, then runs that entry's transition and
 * sound.
 */
using System;
using Sirenix.OdinInspector;

public class ConditionalStatefulObject : StatefulBase<StateConditionalStruct>
{
  public IStatefulOld sourceOfState;
  public StateNames trueState;

  [ListDrawerSettings(ShowIndexLabels = false, ListElementLabelName = "StateDescr", CustomAddFunction = "AddItem"),
   ValidateConditionalStates]
  public StateConditionalStruct[] objectStates = new StateConditionalStruct[] { };

  protected override StateNames DetermineNextState()
  {
    StateConditionalStruct state = GetCurrentState();

    // Read at the moment of the tap, so the source's state at that instant decides the branch.
    var isTrue = sourceOfState.CurrentState == trueState;

    return isTrue ? state.NextIfTrueState : state.NextIfFalseState;
  }

  protected override IStateTransition GetTransition()
  {
    return GetCurrentState().state;
  }

  protected override void PlaySound()
  {
    Sound sound = GetCurrentState().sound;
    SoundManager.Instance.PlaySound(sound);
  }

  /// <summary>
  /// Linear search by ThisState. If names repeat, the first matching entry wins; a current state
  /// with no entry throws ArgumentException.
  /// </summary>
  private StateConditionalStruct GetCurrentState()
  {
    for (int i = 0; i < objectStates.Length; i++)
    {
      if (objectStates[i].ThisState == CurrentState)
      {
        return objectStates[i];
      }
    }

    throw new ArgumentException("No such state: " + CurrentState);
  }
}
