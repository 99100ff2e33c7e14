/*
 * Callback signature for producing loot items at a position, flagged manual or not.
 */
using UnityEngine;
using System.Collections.Generic;
using SYTENEX.Gameplay.Loot;

namespace SYTENEX.Gameplay
{
	public delegate void GenerateLoot(bool isManualLoot, Vector3 position, List<LootItemData> lootItems);
}
