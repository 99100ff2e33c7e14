/*
 * Holds tower settings as an editor asset: floor and stage constants, a reward table, a
 * clear-ticket asset and an ordered array of per-level configs. Floor rewards come from the reward
 * config, and level configs are looked up by a 1-based level number.
 */
using System;
using SYTENEX.Combat.Tower;
using SYTENEX.Entry.Tower;
using UnityEngine;

namespace SYTENEX.Data
{
    public class TowerConfig : ScriptableObject
    {
        public const int NUMBER_OF_FLOOR = 10;              //Number of Floor
        public const int MAX_AVAILABLE_FLOOR = 20;
        public const int STORY_STAR_FOREACH_FLOOR = 2;
        public const int FLOOR_PER_STAGE = 10;

        [SerializeField] TowerRewardConfig towerRewardConfig;
        [SerializeField] AssetStruct clearTicket;
        [SerializeField] TowerLevelConfig[] towerLevelConfigs;

        public TowerRewardConfig TowerRewardConfig => this.towerRewardConfig;
        public AssetStruct ClearTicket => clearTicket;

        public FloorReward GetFloorReward(int floorId)
        {
            // Passes floorId unchanged to the reward config, which decides how to handle an
            // unknown floor.
            return towerRewardConfig.GetFloorReward(floorId);
        }

        public TowerLevelConfig GetTowerLevelConfig(int level)
        {
            // Levels are 1-based, so level 1 maps to index 0 and level 3 returns
            // towerLevelConfigs[2]. A level of 0, a negative level or a level past the array
            // length throws.
            if (level < 1 || level > towerLevelConfigs.Length)
            {
                throw new ArgumentOutOfRangeException("Tower Level null: " + level);
            }
            return towerLevelConfigs[level - 1];
        }
    }
}
