/*
 * Scene-wide singleton that holds picked-up items and a shard counter, and notifies listeners of
 * changes. Pickups enter through the public AddToInventory. It sends InventoryItem assets to the
 * list and every other BaseItem to the shard count, logs an analytics event, and shows a short
 * rising pickup marker. SelectItem toggles CurrentItem, and using or discarding removes the
 * selected item. Listeners subscribe through RegisterEvent and RegisterShardEvent, which need
 * Awake to have created the events first.
 */
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.Events;

public class Inventory : MonoBehaviour
{
  public class InventoryChangeEvent : UnityEvent<List<InventoryItem>, InventoryItem>
  {
  }
  public class PickUpShardEvent : UnityEvent<int>
  {
  }

  private InventoryChangeEvent onInventoryChange;
  private PickUpShardEvent onPickUpShardEvent;

  public GameObject pickUpDisplayPrefab;

  public static Inventory Instance;
  public InventoryItem CurrentItem { get; private set; }

  private List<InventoryItem> inventory;
  private GameObject pickUpDisplay;
  private int shardCount = 0;

  private void Awake()
  {
    // A second instance destroys its own GameObject and leaves the first one in place.
    if (Instance != null)
    {
      Debug.LogError("More than one instance of Inventory");
      Destroy(this.gameObject);
      return;
    }

    Instance = this;
    inventory = new List<InventoryItem>();
    onInventoryChange = new InventoryChangeEvent();
    onPickUpShardEvent = new PickUpShardEvent();
  }

  public void AddToInventory(BaseItem item, Vector3 pickPointPosition, Quaternion pickPointRotation)
  {
    // Exact type match, so only InventoryItem itself goes to the list; every other BaseItem,
    // including ShardItem, takes the shard overload.
    if (typeof(InventoryItem) == item.GetType())
      AddToInventory(item as InventoryItem, pickPointPosition, pickPointRotation);
    else
      AddToInventory(item as ShardItem, pickPointPosition, pickPointRotation);

    FirebaseAnalytics.LogEvent("ItemAdd", "item_name", item.name);
    PlacePickUpDisplay(pickPointPosition, pickPointRotation);
  }

  private void AddToInventory(ShardItem item, Vector3 pickPointPosition, Quaternion pickPointRotation)
  {
    shardCount++;

    onPickUpShardEvent.Invoke(shardCount);
  }

  private void AddToInventory(InventoryItem item, Vector3 pickPointPosition, Quaternion pickPointRotation)
  {
    Debug.Log("Inventory::  Add item: " + item);

    inventory.Add(item);
    // Listeners receive the live list itself together with the current selection.
    onInventoryChange.Invoke(inventory, CurrentItem);
  }

  public void UseCurrentItem(bool discard = true)
  {
    // An empty item name is logged when nothing is selected.
    FirebaseAnalytics.LogEvent("ItemUse", "item_name", CurrentItem?.name ?? string.Empty);

    if (discard)
      DiscardSelected();
  }

  public void DiscardSelected()
  {
    Debug.Log("Inventory:: Discard item " + CurrentItem);
    // With nothing selected this removes nothing, but listeners are still sent a change event.
    inventory.Remove(CurrentItem);
    CurrentItem = null;
    onInventoryChange.Invoke(inventory, CurrentItem);
  }

  public void SelectItem(int index)
  {
    // Indexes past the end of the list, such as empty slots, are ignored.
    if (inventory.Count <= index) return;

    // Tapping the selected item again clears the selection, and tapping another item selects it.
    // For example, with item 0 selected, SelectItem(0) sets CurrentItem to null.
    CurrentItem = inventory[index] != CurrentItem
      ? inventory[index]
      : null;

    onInventoryChange.Invoke(inventory, CurrentItem);
  }

  private void PlacePickUpDisplay(Vector3 position, Quaternion rotation)
  {
    // The marker is created once from the prefab and reused for every later pickup.
    if (pickUpDisplay == null)
    {
      pickUpDisplay = Instantiate(pickUpDisplayPrefab, position, rotation);
    }

    pickUpDisplay.transform.SetPositionAndRotation(position, rotation);
    pickUpDisplay.SetActive(true);

    // Each pickup starts its own coroutine, so a quick second pickup runs alongside the first
    // animation.
    StartCoroutine(AnimatePickUp());
  }

  /// <summary>
  /// Waits 0.04 s, then lifts the marker 11 times by 0.03 units (0.33 in total), about every 0.0175
  /// s. It hides the marker after a further 0.25 s.
  /// </summary>
  private IEnumerator AnimatePickUp()
  {
    yield return new WaitForSeconds(0.04f);

    for (int i = 0; i < 11; i++)
    {
      pickUpDisplay.transform.position += Vector3.up * 0.03f;
      yield return new WaitForSeconds(0.0175f);
    }

    yield return new WaitForSeconds(0.25f);
    pickUpDisplay.SetActive(false);
  }

  /// <summary>
  /// Drops all subscribers when the inventory is destroyed.
  /// </summary>
  private void OnDestroy()
  {
    onInventoryChange?.RemoveAllListeners();
    onInventoryChange = null;
    onPickUpShardEvent?.RemoveAllListeners();
    onPickUpShardEvent = null;
  }

  /// <summary>
  /// Works only after Awake has created the event; InventoryDisplay calls this from its Start.
  /// </summary>
  public void RegisterEvent(UnityAction<List<InventoryItem>, InventoryItem> inventoryChange)
  {
    onInventoryChange.AddListener(inventoryChange);
  }

  public void RegisterShardEvent(UnityAction<int> pickUpEvent)
  {
    onPickUpShardEvent.AddListener(pickUpEvent);
  }
}
