using UnityEngine;

/// <summary>
/// Hides itemObject, or this object itself when none is set, on any tap number; when item is set,
/// it first goes to the inventory from the hidden object's position.
/// </summary>
public class ReactPickUp : MonoBehaviour, IReaction
{
    public GameObject itemObject;
    public InventoryItem item;

    public void React(int tap)
    {
        if (item != null)
        {
            Transform from = (itemObject != null ? itemObject : gameObject).transform;
            Inventory.Instance.AddToInventory(item, from.position, from.rotation);
        }
        if (itemObject != null)
            itemObject.SetActive(false);
        else
            gameObject.SetActive(false);
    }

    /// <summary>
    /// Reports 0 because React ignores the tap number.
    /// </summary>
    public int GetMaxTapIndex()
    {
        return 0;
    }

    public bool IsBlockingNextTap()
    {
        return false;
    }
}
