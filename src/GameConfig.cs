/*
 * Holds tunable game settings as a Unity asset: fixed limits for stages, chapters, quests, stars
 * and level, the player's starting resources, revival limits and costs, and lives per game mode.
 * RevivalCost turns the number of revivals already used into a scaled price. GetLifeCountByMode
 * picks a life count from the mode.
 */
using System;
using SYTENEX.Combat;
using SYTENEX.Data;
using UnityEngine;

public class GameConfig : ScriptableObject
{
    #region fields

    public const int STAGE_PER_CHAPTER = 12;
    public const int QUEST_PER_STAGE = 3;
    public const int MAX_STAR_PER_STAGE = 3;
    public const int MIN_STAGE_ID = 1;
    public const int MIN_CHAPTER_ID = 1;
    /// <summary>
    /// Defined from STAGE_PER_CHAPTER, so the two values always stay equal.
    /// </summary>
    public const int MAX_STAGE_PER_CHAPTER = GameConfig.STAGE_PER_CHAPTER;
    public const int MAX_LEVEL = 100;

    [SerializeField] private bool isEnableTestTool;
    public const int HERO_0 = 0;

    #region Revival

    [Header("Revival")]
    [SerializeField] private AssetStruct baseRevivalGoldCost;
    [SerializeField] private AssetStruct baseRevivalGemCost;

    #endregion

    [Header("Init Player Resource")]
    [SerializeField] private AssetStruct[] initResources;

    [SerializeField] private int maxRevivalCount = 3;
    [SerializeField] private int maxRevivalByVideo = 1;

    [SerializeField] private int storyLifeCount = 3;
    [SerializeField] private int towerLifeCount = 1;

    #endregion

    #region property

    public bool IsEnableTestTool => isEnableTestTool;
    public AssetStruct[] InitResources => initResources;
    public int MaxRevivalCount => maxRevivalCount;
    public int MaxRevivalByVideo => maxRevivalByVideo;

    #endregion

    #region API

    /// <summary>
    /// The first two revivals cost gold and later ones cost gems, each scaled by a multiplier. For
    /// used = 0 the cost is gold ×1, for 1 it is gold ×2, for 2 it is gems ×2, and for 3 it is gems
    /// ×3. The multiplier is applied to the object that GetClone returns, not to the serialized
    /// field.
    /// </summary>
    public AssetStruct RevivalCost(int used)
    {
        if (used < 2) // first two times: gold cost
        {
            AssetStruct cost = baseRevivalGoldCost.GetClone();
            cost.Value *= used + 1;
            return cost;
        }
        else
        {
            AssetStruct cost = baseRevivalGemCost.GetClone();
            cost.Value *= used;
            return cost;
        }
    }


    /// <summary>
    /// Test, level-design, none and try-weapon modes reuse the story life count. Any GameMode value
    /// not listed throws ArgumentOutOfRangeException.
    /// </summary>
    public int GetLifeCountByMode(GameMode gameMode)
    {
        switch (gameMode)
        {
            case GameMode.Story:
                return storyLifeCount;
            case GameMode.Tower:
                return towerLifeCount;

            case GameMode.TestScene:
            case GameMode.LevelDesign:
            case GameMode.None:
            case GameMode.TryWeapon:
                return storyLifeCount;

            default:
                throw new ArgumentOutOfRangeException(nameof(gameMode), gameMode, null);
        }
    }

    #endregion
}
