/*
 * Loads every CharacterStatConfig in a Resources folder, then serves random enemy ids by tier and
 * answers whether an id belongs to a flying enemy. Init must run before either query, since both
 * read the dictionaries it fills.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyCollection
{
    private CharacterStatConfig[] enemies;
    private Dictionary<int, List<CharacterStatConfig>> enemyTierDict = new Dictionary<int, List<CharacterStatConfig>>();
    private Dictionary<int, CharacterStatConfig> flyEnemyDict = new Dictionary<int, CharacterStatConfig>();

    public void Init()
    {
        // Calling Init again adds every asset to its tier list a second time, and the Add into
        // flyEnemyDict throws on a repeated Id. Two flying assets that share an Id throw the same
        // way.
        enemies = Resources.LoadAll<CharacterStatConfig>("ScriptableObject/CharacterStatConfig");

        foreach (CharacterStatConfig enemy in enemies)
        {
            if(!enemyTierDict.ContainsKey(enemy.Tier))
            {
                List<CharacterStatConfig> list = new List<CharacterStatConfig>();
                enemyTierDict.Add(enemy.Tier, list);
            }

            List<CharacterStatConfig> enemyList = enemyTierDict[enemy.Tier];
            enemyList.Add(enemy);
            enemyTierDict[enemy.Tier] = enemyList;

            if(enemy.IsFlyOne)
            {
                flyEnemyDict.Add(enemy.Id, enemy);
            }
        }
    }

    public int GetEnemyIdByTier(int tier, bool isContainFlyOne = true)
    {
        if (!enemyTierDict.ContainsKey(tier))
        {
            Debug.LogErrorFormat("Ther is no enemy with tier [{0}]", tier);
            return 0;
        }

        List<CharacterStatConfig> enemyList = enemyTierDict[tier];

        // The int overload of Random.Range excludes its upper bound. With three enemies in a tier
        // the index is 0, 1 or 2, each with equal chance.
        int randomIndex = Random.Range(0, enemyList.Count);

        return enemyList[randomIndex].Id;
    }

    public bool IsFlyEnemy(int enemyId)
    {
        return flyEnemyDict.ContainsKey(enemyId);
    }
}
