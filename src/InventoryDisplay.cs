/*
 * Draws the inventory bar and shard counter from Inventory events. In Start it subscribes to both
 * events, pushes the highlight colors and border sprites into InventorySlot's shared statics, and
 * caches one slot per child of inventoryPanel. On each change it repaints slots in list order,
 * highlights the slot whose item equals the current one, and clears the slots beyond the list's
 * length. Clicks pass slot indexes back to Inventory.SelectItem.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryDisplay : MonoBehaviour
{
  public TextMeshProUGUI shardCountText;

  public RectTransform inventoryPanel;

  public Color onColor;
  public Color offColor;

  public Sprite onBorder;
  public Sprite offBorder;

  private InventorySlot[] slotArray;

  private void Start()
  {
    Inventory.Instance.RegisterEvent(OnInventoryChange);
    Inventory.Instance.RegisterShardEvent(OnShardPickUp);
    InventorySlot.SetParams(onColor, offColor, onBorder, offBorder);
    CacheSlotArray();
  }

  /// <summary>
  /// Each panel child needs an Image for its border and a first child with an Image for the item
  /// icon.
  /// </summary>
  private void CacheSlotArray()
  {
    int childCount = inventoryPanel.childCount;
    slotArray = new InventorySlot[childCount];
    for (int i = 0; i < childCount; i++)
    {
      Transform child = inventoryPanel.GetChild(i);
      Image border = child.GetComponent<Image>();
      Image item = child.GetChild(0).GetComponent<Image>();
      slotArray[i] = new InventorySlot(border, item);
    }
  }

  private void OnShardPickUp(int shardCount)
  {
    shardCountText.text = shardCount.ToString();
  }

  private void OnInventoryChange(List<InventoryItem> inventory, InventoryItem current)
  {
    int size = inventory.Count;
    int panelsSize = slotArray.Length;
    // Item i is drawn in slot i, so the list must not be longer than the number of panel children.
    for (int i = 0; i < size; i++)
    {
      InventoryItem item = inventory[i];
      SetPanel(i, item.sprite);
      SetBgColor(i, item == current);
    }

    // Slots from size upward are emptied; for example, 2 items and 5 slots clears slots 2 to 4.
    for (int i = size; i < panelsSize; i++)
    {
      ClearPanel(i);
    }
  }

  private void SetBgColor(int panelIndex, bool isSelected)
  {
    if (isSelected)
    {
      slotArray[panelIndex].On();
    }
    else
    {
      slotArray[panelIndex].Off();
    }
  }

  private void SetPanel(int panelIndex, Sprite sprite)
  {
    slotArray[panelIndex].Set(sprite);
  }

  private void ClearPanel(int panelIndex)
  {
    slotArray[panelIndex].Clear();
  }

  /// <summary>
  /// Wraps one panel's border and icon images. Colors and sprites are static, so every slot shares
  /// the values set by SetParams.
  /// </summary>
  private class InventorySlot
  {
    private readonly Image borderImage;
    private readonly Image itemImage;

    private static Color onColor;
    private static Color offColor;

    private static Sprite onBorder;
    private static Sprite offBorder;

    public InventorySlot(Image borderImage, Image itemImage)
    {
      this.borderImage = borderImage;
      this.itemImage = itemImage;
    }

    /// <summary>
    /// Must run before On or Off; otherwise they apply default colors and null sprites.
    /// </summary>
    public static void SetParams(Color onColor, Color offColor, Sprite onBorder, Sprite offBorder)
    {
      InventorySlot.onColor = onColor;
      InventorySlot.offColor = offColor;
      InventorySlot.onBorder = onBorder;
      InventorySlot.offBorder = offBorder;
    }

    public void On()
    {
      borderImage.color = onColor;
      borderImage.sprite = onBorder;
    }

    public void Off()
    {
      borderImage.color = offColor;
      borderImage.sprite = offBorder;
    }

    public void Set(Sprite sprite)
    {
      itemImage.sprite = sprite;
      itemImage.enabled = true;
    }

    /// <summary>
    /// Hides the icon and resets the border to the unselected look.
    /// </summary>
    public void Clear()
    {
      itemImage.enabled = false;
      itemImage.sprite = null;
      Off();
    }
  }

  /// <summary>
  /// The slot index equals the list index, because OnInventoryChange draws item i in slot i.
  /// </summary>
  public void InventoryItemClick(int index)
  {
    Inventory.Instance.SelectItem(index);
  }
}
