/*
 * Tap target that adds its item to Inventory at pickPoint and then hides itself, but only when the
 * closeup state matches isCloseupTapable.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class PickUpItem : MonoBehaviour, ITapable
{
  [Required("Бака не установил Item!")]
  public BaseItem item;

  public Transform pickPoint;

  public bool isCloseupTapable;

  public void Tap()
  {
    if (isCloseupTapable != RoomViewManager.Instance.closeupCamera.IsCloseup)
      return;

    Inventory.Instance.AddToInventory(item, pickPoint.position, pickPoint.rotation);
    gameObject.SetActive(false);
  }
}
