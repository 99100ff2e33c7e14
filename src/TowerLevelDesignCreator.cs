/*
 * Procedurally builds one tower floor's TowerLevelConfig. CreateRandomTowerLevelConfig makes a new
 * config, and SetUpTowerAssetConfig fills it wave by wave. The floor number sets the wave count,
 * enemies per wave, spawn delays and base enemy level, and on floors ending in 5 or 0 the last
 * wave opens with a mini boss or a boss. Ordinary enemies get a tier from a random roll, then an
 * id for that tier from the enemy collection. The tier percentages live in static fields that are
 * rewritten just before each roll that reads them.
 */
using UnityEngine;
using SYTENEX.Combat.Tower;
using SYTENEX.Combat;

/// <summary>
/// Base on level design, create setting base on each level
/// </summary>
public class TowerLevelDesignCreator : ScriptableObject
{
    private const string TOWER_LEVEL_CONFIG_PATH = "ScriptableObject/TowerConfig/FloorConfig/";
    private const string TOWER_FILE_FORMAT = "{0}.asset";
    private const int MINI_BOSS_TIER = 4;
    private const int BOSS_TIER = 5;

    [Header("Tower Level Design Config")]
    [Space(10)]
    public int fromTowerLevel;
    public int toTowerLevel;
#pragma warning disable 414
    // Check enemy tier based on tower floor
    private static float tier1Rate;
    private static float tier2Rate;
    private static float tier3Rate;
#pragma warning restore 414

    public static TowerLevelConfig CreateRandomTowerLevelConfig(int towerLevel)
    {
        TowerLevelConfig config = new TowerLevelConfig();
        SetUpTowerAssetConfig(config, towerLevel);
        return config;
    }

    /// <summary>
    /// Set Basic tower config
    /// Inlcude: waves and the enemies with their level and spawn delay.
    /// </summary>
    private static void SetUpTowerAssetConfig(TowerLevelConfig config, int towerLevel)
    {
        // Clearing first means the config ends up with exactly the generated waves.
        config.ClearData();
        int numberOfWaves = GetNumberOfWaves(towerLevel);

        int numberOfEnemiesPerWave = 0;
        TowerWave towerWave = null;
        EnemyInWave enemy = null;
        int tierSelection = 0;
        int enemyId = 0;
        int enemyBaseLevel = BaseEnemyLevel(towerLevel);
        int enemyLevel = 1;

        float enemyUpLevelRate = 0;

        for (int i = 0; i < numberOfWaves; i++)
        {
            towerWave = new TowerWave();
            numberOfEnemiesPerWave = GetNumberOfEnemiesPerWave(towerLevel);

            for (int j = 0; j < numberOfEnemiesPerWave; j++)
            {
                enemy = new EnemyInWave();

                // Only the first enemy of the last wave can be a boss. The two checks never both
                // hold, because multiples of 10 fail the mini boss test.
                if (i == (numberOfWaves - 1) && j == 0 && IsMiniBossLevel(towerLevel))
                {
                    tierSelection = MINI_BOSS_TIER;
                    enemyId = SelectMiniBossIdBaseOnTowerLevel(towerLevel);
                }
                else if (i == (numberOfWaves - 1) && j == 0 && IsBossLevel(towerLevel))
                {
                    tierSelection = BOSS_TIER;
                    enemyId = SelectBossIdBaseOnTowerLevel(towerLevel);
                }
                else
                {
                    tierSelection = SelectEnemyTier(towerLevel);
                    enemyId = ScriptableObjectData.EnemyCollection.GetEnemyIdByTier(tierSelection, true);
                }



                // The enemy gets base + 1 when a 0–100 roll is at least this rate. Floor 12 gives
                // 12 % 5 = 2, so the rate is 75 and the chance is about 25%. Floor 10 gives 25,
                // about 75%. Floor 14 gives 125, which no roll reaches.
                enemyUpLevelRate = ((towerLevel % 5) + 1) * 25;

                if (enemyUpLevelRate <= Random.Range(0f, 100f))
                {
                    enemyLevel = enemyBaseLevel + 1;
                }
                else
                {
                    enemyLevel = enemyBaseLevel;
                }


                float delaySpawn;
                // The first enemy of each wave always waits 2 s; later ones use the floor's random
                // delay.
                if (j == 0)
                {
                    delaySpawn = 2;
                }
                else
                {
                    delaySpawn = GetDelaySpawn(towerLevel);
                }
                enemy.SetEnemyData(enemyId, enemyLevel, delaySpawn);
                towerWave.Enemies.Add(enemy);
            }

            config.Waves.Add(towerWave);
        }

    }

    bool IsOneToFiveLevel(int level)
    {
        // True when the last digit is 0–4: 13 gives 3 == 3, while 17 gives 7 against 2.
        if (level % 10 == level % 5)
        {
            return true;
        }

        return false;
    }

    private static int BaseEnemyLevel(int towerLevel)
    {
        // Integer division: floors 1–4 give 0, 5–9 give 1, and 23 gives 4.
        return towerLevel / 5;
    }

    bool IsSixToTenLevel(int level)
    {
        if (level % 10 > level % 5)
        {
            return false;
        }

        return false;
    }

    static bool IsMiniBossLevel(int level)
    {
        return level % 5 == 0 && level % 10 != 0;
    }

    static bool IsBossLevel(int level)
    {
        // Floor 0 also satisfies % 10 == 0 but is excluded.
        return level % 10 == 0 && level > 0;
    }

    static int SelectEnemyTier(int level)
    {
        // Floors up to 10 ignore the rate tables.
        if (level <= 10)
        {
            return SelectStartUpTowerEnemyTier();
        }

        SetUpEnemyTierRateBaseOnTowerLevel(level);
        return SelectEnemyTierBaseOnRate();
    }


    static int SelectMiniBossIdBaseOnTowerLevel(int towerLevel)
    {
        return ScriptableObjectData.EnemyCollection.GetEnemyIdByTier(MINI_BOSS_TIER, true);
    }


    static int SelectBossIdBaseOnTowerLevel(int towerLevel)
    {
        return ScriptableObjectData.EnemyCollection.GetEnemyIdByTier(BOSS_TIER, true);
    }

    static int SelectStartUpTowerEnemyTier()
    {
        // Integer Random.Range excludes the upper bound, so this returns 1 or 2, never tier 3.
        return Random.Range(1, 3);
    }

    /// <summary>
    /// Boss and mini boss floors get a third wave.
    /// </summary>
    static int GetNumberOfWaves(int level)
    {
        if (IsMiniBossLevel(level) || IsBossLevel(level))
        {
            return 3;
        }

        return 2;
    }

    static int GetNumberOfEnemiesPerWave(int level)
    {
        if (level < 5)
        {
            return 3;
        }

        return 5;
    }

    static float GetDelaySpawn(int towerLevel)
    {
        if (towerLevel < 5)
        {
            return Random.Range(2.0f, 3.0f);
        }

        return Random.Range(3.5f, 5.5f);
    }

    /// <summary>
    /// Uses cumulative bands. With rates 60/30, the roll picks tier 1 up to 60, tier 2 up to 90,
    /// and tier 3 above that, so tier 3 takes whatever remains.
    /// </summary>
    static int SelectEnemyTierBaseOnRate()
    {
        float rate = Random.Range(0f, 100f);
        if (rate <= tier1Rate)
        {
            return 1;
        }
        else if (rate <= tier1Rate + tier2Rate)
        {
            return 2;
        }
        return 3;
    }

    /// <summary>
    /// Writes the shared static rates keyed on the last digit, so SelectEnemyTierBaseOnRate must
    /// run right after it. The tier 3 share grows from 10 at digits 1–4 to 50 at digit 0.
    /// </summary>
    static void SetUpEnemyTierRateBaseOnTowerLevel(int towerLevel)
    {
        switch (towerLevel % 10)
        {
            case 1:
            case 2:
                {
                    tier1Rate = 70;
                    tier2Rate = 20;
                    tier3Rate = 10;
                    break;
                }
            case 3:
            case 4:
                {
                    tier1Rate = 60;
                    tier2Rate = 30;
                    tier3Rate = 10;
                    break;
                }
            case 5:
                {
                    tier1Rate = 50;
                    tier2Rate = 30;
                    tier3Rate = 20;
                    break;
                }
            case 6:
            case 7:
                {
                    tier1Rate = 40;
                    tier2Rate = 40;
                    tier3Rate = 20;
                    break;
                }
            case 8:
            case 9:
                {
                    tier1Rate = 30;
                    tier2Rate = 40;
                    tier3Rate = 30;
                    break;
                }
            case 0:
                {
                    tier1Rate = 20;
                    tier2Rate = 30;
                    tier3Rate = 50;
                    break;
                }
        }
    }
}
