/*
 * Tap target that consumes one specific inventory item. When tapped in the matching closeup mode
 * while that item is selected, it enables the optional object and collider, then uses and removes
 * the item.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class ItemUser : MonoBehaviour, ITapable
{
  [Required]
  public InventoryItem item;

  public GameObject gameObjectToEnable;

  public Collider colliderToEnable;

  public bool isCloseupTapable;

  public void Tap()
  {
    // Reacts only when the closeup camera state equals isCloseupTapable, so a closeup-only target
    // ignores taps from the room view.
    if (isCloseupTapable != RoomViewManager.Instance.closeupCamera.IsCloseup)
      return;

    if (Inventory.Instance.CurrentItem == item)
    {
      if (gameObjectToEnable != null)
      {
        gameObjectToEnable.SetActive(true);
      }

      if (colliderToEnable != null)
      {
        colliderToEnable.enabled = true;
      }

      Inventory.Instance.UseCurrentItem();
    }
  }
}
