/*
 * Tap reaction for TapSequencer. It sets an object's and a collider's active state on a chosen
 * tap, and can reverse it on the following tap.
 */
using UnityEngine;

public class ReactEnable : MonoBehaviour, IReaction
{
  public int tapIndex;
  public bool isReversable;
  public bool setTo = true;

  public GameObject objectToEnable;

  public Collider colliderToEnable;


  /// <summary>
  /// Example with tapIndex 2 and isReversable set: tap 2 applies setTo, tap 3 applies its opposite,
  /// and other taps do nothing.
  /// </summary>
  public void React(int tap)
  {
    if (tap == tapIndex)
    {
      SetActiveObjects(setTo);
    }
    else if (isReversable && tap == tapIndex + 1)
    {
      SetActiveObjects(!setTo);
    }
  }

  private void SetActiveObjects(bool isActive)
  {
    if (objectToEnable != null)
    {
      objectToEnable.SetActive(isActive);
    }

    if (colliderToEnable != null)
    {
      colliderToEnable.enabled = isActive;
    }
  }

  /// <summary>
  /// Highest tap index this reaction responds to; TapSequencer uses it to size its cycle.
  /// </summary>
  public int GetMaxTapIndex()
  {
    return isReversable ? tapIndex + 1 : tapIndex;
  }

  public bool IsBlockingNextTap()
  {
    return false;
  }
}
