/*
 * Transition that gives item to the Inventory and shows the pickup marker at pickUpPoint, at most
 * once per instance.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class GiveItemState : IStateTransition, IValidateTarget
{
  [Required("Бака забыл Item")]
  public InventoryItem item;

  [Required("Бака забыл pickUpPoint")]
  public Transform pickUpPoint;

  /// <summary>
  /// Set after the first give, so entering this state again adds nothing more.
  /// </summary>
  bool alreadyGiveItem;

  public void Transition()
  {
    if (alreadyGiveItem)
      return;

    Inventory.Instance.AddToInventory(item, pickUpPoint.position, pickUpPoint.rotation);
    alreadyGiveItem = true;
  }

  public bool IsMissingTarget() => false;
}
