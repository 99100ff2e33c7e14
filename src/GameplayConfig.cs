/*
 * Holds the session setup (game mode, hero loadout, story chapter and mission, tower floor) as an
 * editable asset and turns it into what the game loads. GetLevel maps the mode to a level name,
 * using chapterId and missionId for story. NextLevelInChapter and LastLevelInChapter move
 * missionId and then ask the story data whether the new stage is open. Tower floor configs are
 * cached in a static dictionary shared by every instance, loaded from Resources or generated when
 * no asset exists for that floor.
 */
using System;
using System.Collections.Generic;
using SYTENEX.Combat;
using SYTENEX.Combat.Tower;
using SYTENEX.Data;
using UnityEngine;

[Serializable]
public class GameplayConfig : ScriptableObject
{
	/// <summary>
	/// The floor number is appended, so floor 3 loads
	/// "ScriptableObject/TowerConfig/FloorConfig/Tower3" from a Resources folder.
	/// </summary>
	private const string TOWER_CONFIG_PATH = "ScriptableObject/TowerConfig/FloorConfig/Tower";
	private const string HERO_PREFAB_PATH = "Prefab/Character/Hero";
	private const string ENEMY_PREFAB_PATH = "Prefab/Character/Enemy";

	/// <summary>
	/// Selects the branch GetLevel takes.
	/// </summary>
	[SerializeField] private GameMode gameMode;

	/// <summary>
	/// The Range attributes on these fields clamp only inspector edits; the setters and
	/// SetUpHeroConfig store whatever they are given.
	/// </summary>
	[Header("Hero")]
	[SerializeField]
	[Range(0, 1)]
	private int heroId;

	[SerializeField]
	[Range(0, 3)]
	private int costumeId;

	[SerializeField] private WeaponType weaponType;

	[SerializeField]
	[Range(0,1)]
	private int weaponId;

	[SerializeField]
	private int maxPropLevel = 5;

	[Header("Story")]
	[SerializeField]
	[Range(1, 12)]
	private int chapterId = 1;

	[SerializeField]
	[Range(1, 12)]
	private int missionId = 1;

	[Header("Tower")]
	[SerializeField]
	[Range(1, 20)]
	private int towerLevel = 1;

	public int HeroId
	{
		get { return heroId; }
		set { heroId = value; }
	}

	public int MissionId
	{
		get { return missionId; }
		set { missionId = value; }
	}

	public int ChapterId
	{
		get { return chapterId; }
		set { chapterId = value; }
	}

	public int TowerLevel
	{
		get { return towerLevel; }
		set { towerLevel = value; }
	}

	public GameMode GameMode
	{
		get { return gameMode; }
		set { gameMode = value; }
	}

	public int MaxPropLevel
	{
		get { return maxPropLevel; }
		set { maxPropLevel = value; }
	}

	public int WeaponId => weaponId;

	public WeaponType WeaponType => weaponType;

	public int CostumeId => costumeId;

	/// <summary>
	/// Tower and TryWeapon resolve to the same "Tower" level; any mode not listed here throws.
	/// </summary>
	public string GetLevel()
	{
		switch (gameMode)
		{
			case GameMode.Story:
				return GameScenes.GetCampaignLevel(chapterId, missionId);

			case GameMode.Tower:
				return "Tower";
			case GameMode.TestScene:
				return "TestScene";
			case GameMode.LevelDesign:
				return "LevelDesign";
			case GameMode.TryWeapon:
				return "Tower";
			default:
				throw new ArgumentNullException(string.Format("{0} not set", gameMode));
		}
	}

	/// <summary>
	/// missionId is capped at 12 to match the Range on the field. At the cap there is no next
	/// stage: the call reports false and does not move forward.
	/// </summary>
	public bool NextLevelInChapter()
	{
		if (missionId < GameConfig.MAX_STAGE_PER_CHAPTER)
		{
			// missionId is advanced before the availability check and stays advanced even when the
			// call returns false.
			missionId++;
			return DataManager.Instance.StoryDataManager.IsStageAvailable(chapterId, missionId);
		}

		return false;
	}
	
	/// <summary>
	/// Steps back one mission but never below 1; at mission 1 it stays put and still reports
	/// whether stage 1 is available.
	/// </summary>
	public bool LastLevelInChapter()
	{
		if (missionId > 1)
		{
			missionId--;
		}
		
		return DataManager.Instance.StoryDataManager.IsStageAvailable(chapterId, missionId);
	}

	/// <summary>
	/// Static, so the cache is shared by every config instance and keyed by floor alone.
	/// </summary>
	private static Dictionary<int, TowerLevelConfig> towerLevelConfigDictionary = new Dictionary<int, TowerLevelConfig>();
	private static Dictionary<int, CharacterComponenManager> enemyPrefabDictionary = new Dictionary<int, CharacterComponenManager>();
	public TowerLevelConfig GetTowerLevelConfig()
	{
		if (!towerLevelConfigDictionary.ContainsKey(towerLevel))
		{
			TowerLevelConfig towerLevelConfig = Resources.Load<TowerLevelConfig>(TOWER_CONFIG_PATH + towerLevel);
			if (towerLevelConfig == null)
			{
				// Generated only when no asset exists; because it is cached below, later calls for
				// the same floor get this same random config rather than a new one.
				towerLevelConfig =
					TowerLevelDesignCreator.CreateRandomTowerLevelConfig(towerLevel);
			}
			
			towerLevelConfigDictionary.Add(towerLevel, towerLevelConfig);
		}

		return towerLevelConfigDictionary[towerLevel];
	}

	public CharacterComponenManager GetEnemyPrefab(int enemyId)
	{
		if (!enemyPrefabDictionary.ContainsKey(enemyId))
		{
		}

		return enemyPrefabDictionary[enemyId];
	}

	public void SetUpHeroConfig(int heroId, WeaponType weaponType, int weaponId, int costumeId)
	{
		this.heroId = heroId;
		this.weaponType = weaponType;
		this.weaponId = weaponId;
		this.costumeId = costumeId;
	}
}
