/*
 * On/off flag that flips on each Transition call and logs the new value.
 */
using UnityEngine;

public class StateOnOff : MonoBehaviour
{
  public bool startState;

  bool currentState;

  void Start()
  {
    currentState = startState;
  }
  public void Transition()
  {
    // Either branch simply flips currentState: true becomes false, and false becomes true.
    if (currentState)
      TransitionToOn();
    else
      TransitionToOff();
    OnStateChange();
  }

  void OnStateChange()
  {
    Debug.Log("State changed to " + currentState, gameObject);
  }

  void TransitionToOff()
  {
    currentState = true;
  }

  void TransitionToOn()
  {
    currentState = false;
  }
}
