/*
 * A ScriptableObject asset holding one character's id, tier, flying flag and stat tables, from
 * which the Stats for any level are built. GetStatsOnLevel combines the base table, the per-level
 * table and one shared multiplier, field by field, through PropertyStatUtils, so the asset stores
 * no per-level data. EnemyCollection groups these assets by Tier and indexes the flying ones by
 * Id.
 */
using SYTENEX.Combat;
using SYTENEX.Utilities;
using UnityEngine;

/// <summary>
/// Lets designers create new instances of this asset from the editor's Assets &gt; Create menu.
/// </summary>
[CreateAssetMenu]
public class CharacterStatConfig : ScriptableObject
{
    [SerializeField]
    int id;
    /// <summary>
    /// Name returns this serialized field, which is separate from the asset's own object name.
    /// </summary>
    [SerializeField]
    string name;
    [SerializeField]
    int tier;
    [SerializeField]
    bool isFlyOne;
    /// <summary>
    /// Holds the level-independent value of each stat. statLevelUp below holds the matching
    /// per-level values, and GetStatsOnLevel reads both tables field by field.
    /// </summary>
    [SerializeField, Space(20)]
    Stats baseStats;
    [SerializeField]
    Stats statLevelUp;
    /// <summary>
    /// All six stats in GetStatsOnLevel share this multiplier. 1.02 is only the starting value for
    /// new assets; the value saved on each asset in the inspector takes over.
    /// </summary>
    [SerializeField, Space(10)]
    float raisePropStatMul = 1.02f;

    public int Id => id;
    public string Name => name;
    public int Tier => tier;
    public bool IsFlyOne => isFlyOne;

    /// <summary>
    /// Builds a new Stats for hp, atk, critChance, critDamage, def and dodge. Each stat comes from
    /// its own base and per-level value, the shared multiplier and level, which is passed as both
    /// of the last two arguments. Every call returns a fresh object, so callers can change it
    /// without touching this asset's tables.
    /// </summary>
    public Stats GetStatsOnLevel(int level)
    {
        return new Stats()
               {
                   hp = PropertyStatUtils.CalculatePropertyStat(
                                                                baseStats.hp,
                                                                statLevelUp.hp,
                                                                raisePropStatMul,
                                                                level,
                                                                level
                                                               ),
                   atk = PropertyStatUtils.CalculatePropertyStat(
                                                                 baseStats.atk,
                                                                 statLevelUp.atk,
                                                                 raisePropStatMul,
                                                                 level,
                                                                 level
                                                                ),
                   critChance = PropertyStatUtils.CalculatePropertyStat(
                                                                        baseStats.critChance,
                                                                        statLevelUp.critChance,
                                                                        raisePropStatMul,
                                                                        level,
                                                                        level
                                                                       ),
                   critDamage = PropertyStatUtils.CalculatePropertyStat(
                                                                        baseStats.critDamage,
                                                                        statLevelUp.critDamage,
                                                                        raisePropStatMul,
                                                                        level,
                                                                        level
                                                                       ),
                   def = PropertyStatUtils.CalculatePropertyStat(
                                                                 baseStats.def,
                                                                 statLevelUp.def,
                                                                 raisePropStatMul,
                                                                 level,
                                                                 level
                                                                ),
                   dodge = PropertyStatUtils.CalculatePropertyStat(
                                                                   baseStats.dodge,
                                                                   statLevelUp.dodge,
                                                                   raisePropStatMul,
                                                                   level,
                                                                   level
                                                                  )
               };
    }
}
