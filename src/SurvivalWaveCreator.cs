/*
 * Generates survival waves for a level as a list of TowerWave objects. Levels up to 3 get one wave
 * and higher levels get two, and each wave receives five new EnemyInWave entries. A separate
 * helper lists the enemy tiers the level has unlocked.
 */
using System.Collections.Generic;
using SYTENEX.Combat.Tower;
using UnityEngine;
using System;

public class SurvivalWaveCreator : ScriptableObject
{
    private int levelTounlockTier1 = 1;
    private int levelTounlockTier2 = 3;
    private int levelTounlockTier3 = 5;
    private int levelTounlockTier4 = 10;
    private int levelTounlockTier5 = 15;
    private int subWavePerLevel = 2;
    private int enemyPerSubWave = 5;

    public List<TowerWave> CreateWaveByLevel(int level)
    {
        List<TowerWave> waves = new List<TowerWave>();
        List<int> availableTierToPickup = GetListAvailableTier(level);
        int subWaveCount = GetSubWaveCountByLevel(level);

        EnemyInWave enemy = new EnemyInWave();

        for (int i = 0; i < subWaveCount; i++)
        {
            TowerWave waveModel = new TowerWave();
            int randomTierByList = UnityEngine.Random.Range(0, availableTierToPickup.Count);

            for (int j = 0; j < enemyPerSubWave; j++)
            {
                enemy = new EnemyInWave();
                waveModel.Enemies.Add(enemy);
            }

            waves.Add(waveModel);
        }

        return waves;
    }

    private int GetSubWaveCountByLevel(int level)
    {
        // Level 3 and below, including zero and negatives, give 1 wave; level 4 gives 2.
        return level <= 3 ? 1 : subWavePerLevel;
    }

    /// <summary>
    /// Tier 1 is always present and the others unlock at fixed levels: level 4 gives [1, 2], level
    /// 10 gives [1, 2, 3, 4], and level 15 onward gives all five.
    /// </summary>
    private List<int> GetListAvailableTier(int level)
    {
        List<int> availableLevels = new List<int>();
        availableLevels.Add(1);

        if (level >= levelTounlockTier2)
        {
            availableLevels.Add(2);
        }

        if (level >= levelTounlockTier3)
        {
            availableLevels.Add(3);
        }

        if (level >= levelTounlockTier4)
        {
            availableLevels.Add(4);
        }

        if (level >= levelTounlockTier5)
        {
            availableLevels.Add(5);
        }

        return availableLevels;
    }
}
