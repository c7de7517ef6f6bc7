/*
 * Declares two empty marker attributes applied to state arrays, and the simple stateful object,
 * which follows a fixed chain. Each entry in objectStates names a state, its transition, its sound
 * and the state that follows it. A tap moves to the current entry's NextState, after which
 * StatefulBase runs the new entry's transition and sound.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

[AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class ValidateConditionalStatesAttribute : Attribute { }

[AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class ValidateStatesAttribute : Attribute { }

public class StatefulObjectOld : StatefulBase<StateStruct>
{
  [ListDrawerSettings(ShowIndexLabels = false, ListElementLabelName = "StateDescr", CustomAddFunction = "AddItem"),
   ValidateStates]
  public StateStruct[] objectStates = new StateStruct[] { };

  protected override StateNames DetermineNextState()
  {
    return GetCurrentState().NextState;
  }

  protected override void PlaySound()
  {
    Sound sound = GetCurrentState().sound;
    SoundManager.Instance.PlaySound(sound);
  }

  protected override IStateTransition GetTransition()
  {
    return GetCurrentState().state;
  }

  /// <summary>
  /// The first entry whose ThisState matches wins. A CurrentState with no entry throws
  /// ArgumentException, so every reachable state needs an entry.
  /// </summary>
  private StateStruct GetCurrentState()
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
