/*
 * Empty ScriptableObject base that lets Inventory accept both InventoryItem and ShardItem assets
 * through one parameter type.
 */
using UnityEngine;

public class BaseItem : ScriptableObject
{
}
