/*
 * Loads the selected hero's stats into the stat manager. In TryWeapon mode it uses the hero's
 * stats at the configured maximum property level and multiplies HP by 100; otherwise it uses the
 * hero's normal stats and fetches the hero's bonus ratios. Each entry of the bonus ratio list is
 * then applied to the origin stats before they become the current stats. On spawn, listeners
 * receive the health pair after the base spawn handling.
 */
using SYTENEX.Data;
using SYTENEX.Gameplay;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroStatManager : CharacterStatManager
    {
        protected override void GetStatFromConfig()
        {
            int selectHeroIndex = DataManager.Instance.HeroDataManager.GetSelectedHero();

            if (GameplayManager.GameMode == GameMode.TryWeapon)
            {
                // In TryWeapon mode bonusStatByRatios is not fetched here, so the loop below
                // applies whatever list the field already holds.
                originStats = DataManager.Instance.HeroDataManager.GetHeroStatsAtMaxLevelProperties(selectHeroIndex, ScriptableObjectData.GameplayConfig.MaxPropLevel);
                // Example: a max-level HP of 500 becomes 50000.
                originStats.hp *= 100;
            }
            else
            {
                originStats = DataManager.Instance.HeroDataManager.GetHeroStats(DataManager.Instance.HeroDataManager.GetSelectedHero());
                bonusStatByRatios = DataManager.Instance.HeroDataManager.GetBonusStatByRatios(selectHeroIndex);
            }

            for (int i = 0; i < bonusStatByRatios.Count; i++)
            {
                originStats.GetBonusByRatio(bonusStatByRatios[i]);
            }

            currentStats = originStats;
        }

        protected override void OnSpawn()
        {
            base.OnSpawn();
            // Sends current and original HP, e.g. (500, 500), so health displays can refresh after
            // spawn.
            onHealthChanged.Invoke(currentStats.hp, originStats.hp);
        }
    }
}
