/*
 * Gives static, lazily cached access to the game's configuration assets stored under a Resources
 * folder. Each property checks its static field. On first use it loads the asset by path through
 * Load, which wraps Resources.Load, and after that it returns the cached reference. Hero property
 * configs and hero configs are cached per hero id in dictionaries, with the id filled into a
 * format path. No setup call is needed: the first read from anywhere triggers the load, and every
 * caller shares the same cached objects.
 */
using System.Collections.Generic;
using UnityEngine;
using SYTENEX.Mission;
using SYTENEX.Gameplay;
using SYTENEX.Data;
using SYTENEX.Data.Quest;
using SYTENEX.Data.Character;

public class ScriptableObjectData : MonoBehaviour
{
    #region Private Static Variables
    /// <summary>
    /// Root of every path below, relative to a Resources folder; Resources.Load paths leave out the
    /// file extension, so each entry names the asset without it.
    /// </summary>
    private static readonly string FOLDER = "ScriptableObject/";
    private static readonly string GAMEPLAY_CONFIG_PATH = FOLDER + "GameplayConfig";
    private static readonly string STORY_MISSION_PATH = FOLDER + "StoryMission";
    private static readonly string GAME_CONFIG_PATH = FOLDER + "GameConfig";
    private static readonly string DONT_DESTROY_OBJECT_PATH = FOLDER + "DontDestroyObjectItem";
    /// <summary>
    /// This is a format string, not a full path: {0} is replaced by the hero id, so hero 3 gives
    /// ScriptableObject/HeroPropertyConfig/HeroPropertyConfig_3.
    /// </summary>
    private static readonly string HERO_PROPERTY_CONFIG_PAT_FORMAT = FOLDER + "HeroPropertyConfig/HeroPropertyConfig_{0}";

    private static readonly string PROPERTY_UPGRADE_CONFIG = FOLDER + "PropertyUpgradeConfig";

    private static readonly string DAILY_LOGIN_CONFIG_PATH = FOLDER + "DailyLoginRewardConfig";
    private static readonly string VIDEO_REWARD_CONFIG_PATH = FOLDER + "VideoRewardConfig";
    private static readonly string ITEM_DATABASE_PATH = FOLDER + "ItemDatabase";
    private static readonly string TOWER_CONFIG_PATH = FOLDER + "TowerConfig";
    private static readonly string GAMEPLAY_PREFABS_PATH = FOLDER + "GameplayPrefabs";
    private static readonly string DAILY_QUEST_CONFIG_PATH = FOLDER + "DailyQuestConfig";
    private static readonly string GAME_LOOT_CONFIG_PATH = FOLDER + "GameLootConfig";
    private static readonly string SUBSCRIBE_IAP_DATABASE_PATH = FOLDER + "SubscribeIapItemDatabase/SubscribeIapDatabase";
    private static readonly string WEAPON_COLLECTION_PATH = FOLDER + "WeaponConfig/WeaponCollection";
    private static readonly string SKIN_CHARACTER_COLLECTION_PATH = FOLDER + "SkinConfig/SkinCharacterCollection";
    /// <summary>
    /// Also a format string despite its name; GetHeroConfig and the HeroConfig property fill {0}
    /// with a hero id, so id 0 gives ScriptableObject/HeroConfig/HeroConfig_0.
    /// </summary>
    private static readonly string HERO_CONFIG_PATH = FOLDER + "HeroConfig/HeroConfig_{0}";
    private static readonly string LOADING_CONTENT_CONFIG_PATH = FOLDER + "LoadingContentConfig";
    private static readonly string WEAPON_UPGRADE_RESOURCE_CONFIG = FOLDER + "WeaponConfig/WeaponUpgradeResourceConfig";
    #endregion
    #region Private Static Variables
    /// <summary>
    /// Backing caches for the properties below; being static, they are shared by every caller and
    /// stay filled once an asset has loaded.
    /// </summary>
    private static GameplayConfig gameplayConfig;
    private static StoryMissison storyMission;
    private static GameConfig gameConfig;
    private static DontDestroyObjectItem dontDestroyObjectItem;
    private static TowerConfig towerConfig;
    private static PropertyUpgradeConfig propertyUpgradeConfig;
    /// <summary>
    /// Per-hero cache keyed by hero id; a value can be null when the asset was missing, and that
    /// null is kept rather than retried.
    /// </summary>
    private static Dictionary<int,HeroPropertyConfig> heroPropertiesConfigDict = new Dictionary<int, HeroPropertyConfig>();
    private static DailyLoginRewardConfig dailyLoginRewardConfig;
    private static ItemDatabase itemDatabase;
    private static VideoRewardConfig videoRewardConfig;
    private static GameplayPrefabs gameplayPrefabs;
    private static DailyQuestConfig dailyQuestConfig;
    private static GameLootConfig gameLootConfig;
    private static SubscribeIapDatabase subscribeIapDatabase;
    private static LoadingContentConfig loadingContentConfig;
    private static WeaponCollection weaponCollection;
    private static SkinCharacterCollection skinCharacterCollection;
    /// <summary>
    /// Same per-id scheme as heroPropertiesConfigDict, holding HeroConfig assets.
    /// </summary>
    private static Dictionary<int, HeroConfig> heroConfigDictionary = new Dictionary<int, HeroConfig>();
    private static HeroConfig heroConfig;
    private static WeaponUpgradeResourceConfig weaponUpgradeResourceConfig;
    private static EnemyCollection enemyCollection;
    #endregion
    #region Public Static Properties
    public static GameplayConfig GameplayConfig
    {
        get
        {
            // UnityEngine.Object overloads ==, so a destroyed or unloaded asset also counts as
            // null and triggers a reload. A missing asset leaves the field null, so every read
            // retries the load and gets null again. The single-asset properties below follow this
            // same pattern.
            if (gameplayConfig == null)
            {
                gameplayConfig = Load<GameplayConfig>(GAMEPLAY_CONFIG_PATH);
            }
            return gameplayConfig;
        }
    }
    public static StoryMissison StoryMission
    {
        get 
        {
            if(storyMission == null)
            {
                storyMission = Load<StoryMissison>(STORY_MISSION_PATH);
            }
            return storyMission;
        }
    }
    public static GameConfig GameConfig
    {
        get
        {
            if (gameConfig == null)
            {
                gameConfig = Load<GameConfig>(GAME_CONFIG_PATH);
            }
            return gameConfig;
        }
    }   
    public static DontDestroyObjectItem DontDestroyObjectItem
    {
        get
        {
            if (dontDestroyObjectItem == null)
            {
                dontDestroyObjectItem = Load<DontDestroyObjectItem>(DONT_DESTROY_OBJECT_PATH);
            }
            return dontDestroyObjectItem;
        }
    }
    public static TowerConfig TowerConfig
    {
        get
        {
            if (towerConfig == null)
            {
                towerConfig = Load<TowerConfig>(TOWER_CONFIG_PATH);
            }
            return towerConfig;
        }
    }
    public static PropertyUpgradeConfig PropertyUpgradeConfig
    {
        get
        {
            if (propertyUpgradeConfig == null)
            {
                propertyUpgradeConfig = Load<PropertyUpgradeConfig>(PROPERTY_UPGRADE_CONFIG);
            }
            return propertyUpgradeConfig;
        }
    }

    public static DailyLoginRewardConfig DailyLoginRewardConfig {
        get {
            if (dailyLoginRewardConfig == null) {
                dailyLoginRewardConfig = Load<DailyLoginRewardConfig>(DAILY_LOGIN_CONFIG_PATH);
            }
            return dailyLoginRewardConfig;
        }
    }
    public static ItemDatabase ItemDatabase {
        get {
            if (itemDatabase == null) {
                itemDatabase = Load<ItemDatabase>(ITEM_DATABASE_PATH);
            }
            return itemDatabase;
        }
    }
    public static VideoRewardConfig VideoRewardConfig {
        get {
            if (videoRewardConfig == null) {
                videoRewardConfig = Load<VideoRewardConfig>(VIDEO_REWARD_CONFIG_PATH);
            }
            return videoRewardConfig;
        }
    }
    public static GameplayPrefabs GameplayPrefabs {
        get {
            if (gameplayPrefabs == null) {
                gameplayPrefabs = Load<GameplayPrefabs>(GAMEPLAY_PREFABS_PATH);
            }
            return gameplayPrefabs;
        }
    }
    public static DailyQuestConfig DailyQuestConfig {
        get {
            if (dailyQuestConfig == null) {
                dailyQuestConfig = Load<DailyQuestConfig>(DAILY_QUEST_CONFIG_PATH);
            }
            return dailyQuestConfig;
        }
    }
    public static GameLootConfig GameLootConfig {
        get {
            if (gameLootConfig == null) {
                gameLootConfig = Load<GameLootConfig>(GAME_LOOT_CONFIG_PATH);
            }
            return gameLootConfig;
        }
    }
    public static SubscribeIapDatabase SubscribeIapDatabase {
        get {
            if (subscribeIapDatabase == null) {
                subscribeIapDatabase = Load<SubscribeIapDatabase>(SUBSCRIBE_IAP_DATABASE_PATH);
            }
            return subscribeIapDatabase;
        }
    }
    public static LoadingContentConfig LoadingContentConfig {
        get {
            if (loadingContentConfig == null) {
                loadingContentConfig = Load<LoadingContentConfig>(LOADING_CONTENT_CONFIG_PATH);
            }
            return loadingContentConfig;
        }
    }

    /// <summary>
    /// Returns the cached config for heroId, loading it only on the first request for that id;
    /// heroId defaults to 0.
    /// </summary>
    public static SYTENEX.Data.Character.HeroPropertyConfig GetHeroPropertyConfig(int heroId = 0)
    {
        if(!heroPropertiesConfigDict.ContainsKey(heroId))
        {
            var config = Load<SYTENEX.Data.Character.HeroPropertyConfig>(string.Format(HERO_PROPERTY_CONFIG_PAT_FORMAT, heroId));
            // A failed load is logged here, but the null is still stored below, so later calls for
            // the same id return null without another log or load attempt.
            if(config == null)
            {
                Debug.LogError("Cannnot get hero property config id " + heroId);
            }
            // Add cannot throw for a duplicate key here because ContainsKey has just confirmed
            // that the key is absent.
            heroPropertiesConfigDict.Add(heroId, config);
        }

        return heroPropertiesConfigDict[heroId];
    }

    /// <summary>
    /// Same cache-or-load flow as GetHeroPropertyConfig, using HERO_CONFIG_PATH and
    /// heroConfigDictionary.
    /// </summary>
    public static HeroConfig GetHeroConfig(int heroId = 0) 
    {
        if(!heroConfigDictionary.ContainsKey(heroId))
        {
            HeroConfig config = Load<HeroConfig>(string.Format(HERO_CONFIG_PATH, heroId));
            if (config == null)
            {
                Debug.LogError("Cannnot get hero property config id " + heroId);
            }
            heroConfigDictionary.Add(heroId, config);
        }

        return heroConfigDictionary[heroId];
    }
    public static WeaponCollection WeaponCollection {
        get {
            if (weaponCollection == null) {
                weaponCollection = Load<WeaponCollection>(WEAPON_COLLECTION_PATH);
            }
            return weaponCollection;
        }
    }
    public static SkinCharacterCollection SkinCharacterCollection {
        get {
            if (skinCharacterCollection == null) {
                skinCharacterCollection = Load<SkinCharacterCollection>(SKIN_CHARACTER_COLLECTION_PATH);
            }
            return skinCharacterCollection;
        }
    }
    public static HeroConfig HeroConfig {
        get {
            // Because this cache is kept apart, calling GetHeroConfig with
            // HeroDataManager.DEFAULT_HERO_ID makes its own Resources.Load call for the same path.
            if (heroConfig == null) {
                // The default hero's config; this cache is separate from heroConfigDictionary.
                heroConfig = Load<HeroConfig>(string.Format(HERO_CONFIG_PATH, HeroDataManager.DEFAULT_HERO_ID));
            }
            return heroConfig;
        }
    }
    public static WeaponUpgradeResourceConfig WeaponUpgradeResourceConfig {
        get {
            if (weaponUpgradeResourceConfig == null) {
                weaponUpgradeResourceConfig = Load<WeaponUpgradeResourceConfig>(WEAPON_UPGRADE_RESOURCE_CONFIG);
            }
            return weaponUpgradeResourceConfig;
        }
    }

    /// <summary>
    /// Unlike the other properties, this one is not loaded from an asset. It is built in code, and
    /// Init is called once on first access before the instance is cached and returned.
    /// </summary>
    public static EnemyCollection EnemyCollection {
        get {
            if(enemyCollection == null) {
                enemyCollection = new EnemyCollection();
                enemyCollection.Init();
            }
            return enemyCollection;
        }
    }
    #endregion
    #region Private Static Methods
    /// <summary>
    /// Every asset in this class loads through here, and the ScriptableObject constraint limits
    /// these caches to ScriptableObject types. Resources.Load returns null when nothing of type T
    /// exists at the path, and it must run on Unity's main thread, so the getters above must run
    /// there too.
    /// </summary>
    private static T Load<T>(string path) where T : ScriptableObject
    {
        return Resources.Load<T>(path);
    }
    #endregion
}
