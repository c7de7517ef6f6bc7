/*
 * Collectible asset type that Inventory counts as a shard instead of adding to the item list.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "shardItem", menuName = "Calsaza/ShardItem")]
public class ShardItem : BaseItem
{
}
