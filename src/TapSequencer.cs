/*
 * Tap counter that passes the current tap number to every IReaction component on the same
 * GameObject. With circleTaps, the count wraps after the highest index any reaction uses; without
 * it, the count keeps growing. Taps do nothing while itemToUse is set, and any blocking reaction
 * stops the tap before any reaction runs.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TapSequencer : MonoBehaviour, ITapable
{
  public InventoryItem itemToUse;

  IReaction[] reactableArray;
  int curTap;
  int maxTapIndex;
  public bool circleTaps = true;
  public bool returnToInitialState = true;

  void Start()
  {
    reactableArray = GetComponents<IReaction>();
    
    if (circleTaps)
    {
      foreach (var item in reactableArray)
      {
        // One past the largest index, so the cycle includes it; for example, a maximum index of 3
        // gives a 4-tap cycle, 0 to 3.
        maxTapIndex = Mathf.Max(maxTapIndex, item.GetMaxTapIndex() + 1);
      }
    }
    else
    {
      // With -1 the check below never matches, because curTap + 1 never equals -1.
      maxTapIndex = -1;
    }
  }

  public void Tap()
  {
    if (itemToUse == null)
    {
      ProcessTap();
    }
  }

  private void ProcessTap()
  {

    foreach (var item in reactableArray)
    {
      if (item.IsBlockingNextTap())
        return;
    }

    ReactToTap();

    // On the last tap of a cycle without returnToInitialState, the tap-0 reactions also fire at
    // once. For example, with a 4-tap cycle, taps 3 and 0 run together and the next tap is 1.
    if (curTap + 1 == maxTapIndex && !returnToInitialState)
    {
      curTap = 0;
      ReactToTap();
    }

    if (circleTaps)
    {
      curTap = (curTap + 1) % maxTapIndex;
    }
    else
    {
      curTap += 1;
    }
  }

  protected void ReactToTap()
  {
    for (int i = 0; i < reactableArray.Length; i++)
    {
      reactableArray[i].React(curTap);
    }
  }
}
