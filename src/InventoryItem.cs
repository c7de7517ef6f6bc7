/*
 * Inventory asset whose sprite is the icon shown in its inventory slot.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "inventoryItem", menuName = "Calsaza/InventoryItem")]
public class InventoryItem : BaseItem
{
  public Sprite sprite;
}
