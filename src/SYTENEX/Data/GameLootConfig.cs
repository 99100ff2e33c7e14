/*
 * Picks the loot table for a story stage or tower floor from inspector lists, falling back to
 * defaultLootData when the computed index is out of range. Story lookups index by stage only,
 * tower lookups by the floor's position within its stage. The chosen entry is then asked for its
 * config, with chapter or stage numbers passed through. GetTowerLootConfig instead builds a tower
 * floor table entirely in code.
 */
using System;
using System.Collections.Generic;
using SYTENEX.Gameplay.Loot;
using UnityEngine;

namespace SYTENEX.Data
{
	[CreateAssetMenu]
	public class GameLootConfig : ScriptableObject
	{
		[SerializeField] private LootData defaultLootData;
		[SerializeField] private List<LootData> storyLootData;
		[SerializeField] private List<LootData> towerLootData;

		/// <summary>
		/// stage is 1-based; chapter only reaches the chosen entry, so every chapter shares the
		/// entry for a given stage number.
		/// </summary>
		public LootData GetStoryLootData(int chapter, int stage)
		{
			if (stage > 0 && stage <= storyLootData.Count)
			{
				return storyLootData[stage - 1].GetLootDataConfig(chapter, stage);
			}

			return defaultLootData;
		}

		public LootData GetTowerLootData(int towerLevel)
		{
			// Entries repeat every stage via the floor's offset within it. Floor FLOOR_PER_STAGE
			// maps to the last entry and, through integer division, passes stage 2, while floors 1
			// to FLOOR_PER_STAGE - 1 pass stage 1.
			if (towerLevel > 0 && (towerLevel - 1) % TowerConfig.FLOOR_PER_STAGE < towerLootData.Count)
			{
				return towerLootData[(towerLevel - 1) % TowerConfig.FLOOR_PER_STAGE].GetLootDataConfig((towerLevel / TowerConfig.FLOOR_PER_STAGE) + 1, towerLevel);
			}

			return defaultLootData;
		}

		/// <summary>
		/// Builds a new table without using the serialized lists: modLevel picks one of four drop
		/// sets and towerStage scales amounts, so when towerLevel / FLOOR_PER_STAGE is 2 each count
		/// is 3 and gold is 300.
		/// </summary>
		public static LootData GetTowerLootConfig(int towerLevel)
		{
			LootData lootData = new LootData();
			LootItemData lootItemData = new LootItemData();
			AssetStruct assetStruct = null; ;
			// The C# remainder keeps the sign of towerLevel, so a negative floor matches no case
			// and an empty table is returned; so does any remainder above 9.
			int modLevel = towerLevel % TowerConfig.FLOOR_PER_STAGE;
			int towerStage = towerLevel / TowerConfig.FLOOR_PER_STAGE;

			switch (modLevel)
			{
				// These offsets share a set of gem, gold and items 1, 2, 3 and 10.
				case 1:
				case 3:
				case 6:
				case 8:

					assetStruct = new AssetStruct(AssetType.Asset, ResourceConfig.GEM_ID);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 2f, towerStage + 1, 0);
					lootData.AddLootItemDataConfig(lootItemData);

					assetStruct = new AssetStruct(AssetType.Asset, ResourceConfig.GOLD_ID);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 50f, (towerStage + 1) * 100, 0);
					lootData.AddLootItemDataConfig(lootItemData);

					assetStruct = new AssetStruct(AssetType.Item, 1);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 12f, towerStage + 1, 0);
					lootData.AddLootItemDataConfig(lootItemData);

					assetStruct = new AssetStruct(AssetType.Item, 2);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 12f, towerStage + 1, 0);
					lootData.AddLootItemDataConfig(lootItemData);

					assetStruct = new AssetStruct(AssetType.Item, 3);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 12f, towerStage + 1, 0);
					lootData.AddLootItemDataConfig(lootItemData);

					assetStruct = new AssetStruct(AssetType.Item, 10);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 12f, towerStage + 1, 0);
					lootData.AddLootItemDataConfig(lootItemData);
					break;
				// Same floats and amounts as the set above, with items 4, 5, 6 and 11 instead.
				case 2:
				case 4:
				case 7:
				case 9:

					assetStruct = new AssetStruct(AssetType.Asset, ResourceConfig.GEM_ID);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 2f, towerStage + 1, 0);
					lootData.AddLootItemDataConfig(lootItemData);

					assetStruct = new AssetStruct(AssetType.Asset, ResourceConfig.GOLD_ID);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 50f, (towerStage + 1) * 100, 0);
					lootData.AddLootItemDataConfig(lootItemData);

					assetStruct = new AssetStruct(AssetType.Item, 4);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 12f, towerStage + 1, 0);
					lootData.AddLootItemDataConfig(lootItemData);

					assetStruct = new AssetStruct(AssetType.Item, 5);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 12f, towerStage + 1, 0);
					lootData.AddLootItemDataConfig(lootItemData);

					assetStruct = new AssetStruct(AssetType.Item, 6);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 12f, towerStage + 1, 0);
					lootData.AddLootItemDataConfig(lootItemData);

					assetStruct = new AssetStruct(AssetType.Item, 11);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 12f, towerStage + 1, 0);
					lootData.AddLootItemDataConfig(lootItemData);
					break;
				// Gem gets 10 instead of 2 and gold 40 instead of 50, with items 7 and 9 at 25.
				case 5:

					assetStruct = new AssetStruct(AssetType.Asset, ResourceConfig.GEM_ID);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 10f, towerStage + 1, 0);
					lootData.AddLootItemDataConfig(lootItemData);

					assetStruct = new AssetStruct(AssetType.Asset, ResourceConfig.GOLD_ID);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 40f, (towerStage + 1) * 100, 0);
					lootData.AddLootItemDataConfig(lootItemData);

					assetStruct = new AssetStruct(AssetType.Item, 7);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 25f, towerStage + 1, 0);
					lootData.AddLootItemDataConfig(lootItemData);

					assetStruct = new AssetStruct(AssetType.Item, 9);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 25f, towerStage + 1, 0);
					lootData.AddLootItemDataConfig(lootItemData);
					break;
				// Identical to case 5, so the floor that ends a stage gets the same set as offset
				// 5.
				case 0:

					assetStruct = new AssetStruct(AssetType.Asset, ResourceConfig.GEM_ID);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 10f, towerStage + 1, 0);
					lootData.AddLootItemDataConfig(lootItemData);

					assetStruct = new AssetStruct(AssetType.Asset, ResourceConfig.GOLD_ID);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 40f, (towerStage + 1) * 100, 0);
					lootData.AddLootItemDataConfig(lootItemData);

					assetStruct = new AssetStruct(AssetType.Item, 7);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 25f, towerStage + 1, 0);
					lootData.AddLootItemDataConfig(lootItemData);

					assetStruct = new AssetStruct(AssetType.Item, 9);
					lootItemData = new LootItemData();
					lootItemData.Init(assetStruct, 25f, towerStage + 1, 0);
					lootData.AddLootItemDataConfig(lootItemData);
					break;
			}

			return lootData;
		}
	}
}
