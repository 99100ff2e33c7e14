/*
 * Spawns loot through a static event: each controller subscribes in Start, and the static
 * GenerateLootItems fires every subscribed controller. Start also picks the loot table by game
 * mode, using chapter and mission for story mode and the tower level for tower mode; other modes
 * keep the serialized lootData.
 */
using System;
using System.Collections.Generic;
using SYTENEX.Data;
using SYTENEX.Gameplay.Loot;
using UnityEngine;

namespace SYTENEX.Gameplay
{
	public class LootController : MonoBehaviour
	{
		[SerializeField]
		private LootData lootData;

		private static event GenerateLoot generateLoot;

		private void Start()
		{
			generateLoot += LootController_generateLoot;
			if (GameplayManager.GameMode == GameMode.Story)
			{
				lootData = ScriptableObjectData.GameLootConfig.GetStoryLootData(ScriptableObjectData.GameplayConfig.ChapterId, ScriptableObjectData.GameplayConfig.MissionId);
			}
			else if (GameplayManager.GameMode == GameMode.Tower)
			{
				lootData = GameLootConfig.GetTowerLootConfig(ScriptableObjectData.GameplayConfig.TowerLevel);
			}
		}

		/// <summary>
		/// Removes this controller's handler, so none stays pointing at a destroyed controller.
		/// </summary>
		private void OnDestroy()
		{
			generateLoot -= LootController_generateLoot;
		}

		public static void GenerateLootItems(bool isManualLoot, Vector3 position, List<LootItemData> lootItems)
		{
			if (generateLoot != null)
			{
				generateLoot(isManualLoot, position, lootItems);
			}
		}

		private void LootController_generateLoot(bool isManualLoot, Vector3 position, List<LootItemData> lootItems)
		{
			// Only the position is used; isManualLoot and the passed loot list are ignored.
			GenLootFromConfig(position);
		}

		private void GenLootFromConfig(Vector3 position)
		{
			LootItemData lootItemData = lootData.GetLootItemData();
			if (lootItemData.AssetStruct != null)
			{
				// The asset's Value is overwritten with BaseValue before the loot item is created
				// from it.
				lootItemData.AssetStruct.Value = lootItemData.BaseValue;
				if (lootItemData.AssetStruct != null)
				{
					LootItem lootItemInstance = GetLootItemInstance();
					lootItemInstance.Init(lootItemData.AssetStruct, position, 1);
				}
			}
		}

		private Loot.LootItem GetLootItemInstance()
		{
			GameObject lootItemInstance = ScriptableObjectData.GameplayPrefabs.GetLootItemInstance();
			if (lootItemInstance != null)
			{
				return lootItemInstance.GetComponent<LootItem>();
			}
			// Throws when no instance is returned, rather than returning null.
			throw new NullReferenceException();
		}
	}
}
