using UnityEngine;

/// <summary>
/// Hides itemObject, or this object itself when none is set, on any tap number.
/// </summary>
public class ReactPickUp : MonoBehaviour, IReaction
{
    public GameObject itemObject;
    public InventoryItem item;

    public void React(int tap)
    {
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
