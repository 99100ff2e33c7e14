/*
 * Maps a 1-based chapter and mission to a loot table through nested lists, chapter list then
 * mission list. Each inner level returns null when its index is out of range, and the top-level
 * config substitutes defaultLootData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SYTENEX.Gameplay.Loot
{
	[CreateAssetMenu(fileName = "StoryLootConfig")]
	public class StoryLootConfig : ScriptableObject
	{
		[SerializeField] private LootData defaultLootData;
		[SerializeField] private StoryLootData storyLootData;
		
		public LootData GetMissionLootData(int chapter, int mission)
		{
			LootData lootData = storyLootData.GetMissionLootData(chapter, mission);
			return lootData != null ? lootData : defaultLootData;
		}
	}

	[Serializable]
	public class StoryLootData
	{
		[SerializeField] private List<ChapterLootData> chapterLootDatas;
		public List<ChapterLootData> ChapterLootDatas => chapterLootDatas;

		public LootData GetMissionLootData(int chapter, int mission)
		{
			// Shifts to a 0-based index: chapter 1 reads entry 0, and 0 or anything past the list
			// gives null.
			chapter--;
			if (chapter >= 0 && chapter < chapterLootDatas.Count)
			{
				var chapterLootData = chapterLootDatas[chapter];
				return  chapterLootData.GetMissionLootData(mission);
			}
			
			return null;
		}
	}

	[Serializable]
	public class ChapterLootData
	{
		[SerializeField] private List<MissionLootData> missionLootDatas;
		public List<MissionLootData> MissionLootDatas => missionLootDatas;

		public LootData GetMissionLootData(int mission)
		{
			// Same 1-based shift for missions; mission 0 or one past the list yields null.
			mission--;
			if (mission >= 0 && mission < missionLootDatas.Count)
			{
				var missionLootData = missionLootDatas[mission];
				return  missionLootData.GetLootData();
			}
			
			return null;
		}
	}

	[Serializable]
	public class MissionLootData
	{
		[SerializeField] private LootData lootDatas;
		
		public LootData GetLootData()
		{
			return lootDatas;
		}
	}
}
