/*
 * Holds per-floor tower rewards and also computes reward lists from a formula. TowerRewardConfig
 * keeps an inspector-edited list of FloorReward entries, looked up by a 1-based floor id, and
 * OnValidate mirrors the entry at floorId into floorReward during editing. The two static methods
 * never touch that list. Both split the tower level into its last digit and its tens, pick a
 * bundle by the last digit, and scale amounts by the tens or by the level itself.
 */
using System.Collections.Generic;
using SYTENEX.Data;
using UnityEngine;

namespace SYTENEX.Entry.Tower
{
    public class TowerRewardConfig : ScriptableObject
    {
        /// <summary>
        /// Inspector preview of the entry at floorId, refreshed by OnValidate.
        /// </summary>
        [SerializeField] private FloorReward floorReward;

        [SerializeField] private int floorId = 1;

        [Space(10)]
        [SerializeField] private List<FloorReward> towerRewards = new List<FloorReward>();

        /// <summary>
        /// Floor ids are 1-based: floor 1 maps to index 0 and floor Count maps to the last entry.
        /// Zero, negative ids and ids past the end throw, so an empty list throws for every id.
        /// </summary>
        public FloorReward GetFloorReward(int floorId)
        {
            if (floorId < 1 || floorId > towerRewards.Count)
            {
                throw new System.ArgumentOutOfRangeException("Tower reward null: " + floorId);
            }

            return this.towerRewards[floorId - 1];
        }

        private void OnValidate()
        {
            // Keeps the preview index inside the list while rewards are edited in the inspector.
            // An empty list has no entry to preview.
            if (towerRewards.Count == 0) return;
            floorId = Mathf.Clamp(floorId, 1, towerRewards.Count);
            // The clamp above keeps this lookup in range, so it cannot throw here.
            this.floorReward = GetFloorReward(floorId);
        }

        public static List<AssetStruct> GetClearReward(int towerLevel)
        {
            List<AssetStruct> reward = new List<AssetStruct>();
            // The last digit selects the bundle and the tens count scales it. For level 23,
            // tierRate is 3 and challengeCount is 2, so four items get 3 each. For level 20, each
            // of the three entries gets 30. A negative level leaves a negative remainder that
            // matches no case, so the list comes back empty.
            int tierRate = towerLevel % 10;
            int challengeCount = towerLevel / 10;
            AssetStruct itemReward = null;

            switch (tierRate)
            {
                case 1:
                case 3:
                case 6:
                case 8:
                    {
                        // Last digits 1, 3, 6 and 8 share this bundle: item ids 1, 2, 3 and 10,
                        // each at challengeCount + 1.
                        itemReward = new AssetStruct(AssetType.Item, 1, challengeCount + 1); // weapon supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 2, challengeCount + 1); // chakram supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 3, challengeCount + 1); // dart supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 10, challengeCount + 1); // rune supply
                        reward.Add(itemReward);
                        break;
                    }
                case 2:
                case 4:
                case 7:
                case 9:
                    {
                        // Digits 2, 4, 7 and 9 give item ids 4, 5, 6 and 11 at the same amount.
                        itemReward = new AssetStruct(AssetType.Item, 4, challengeCount + 1); // potion supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 5, challengeCount + 1); // supoort supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 6, challengeCount + 1); // revive supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 11, challengeCount + 1); // food supply
                        reward.Add(itemReward);
                        break;
                    }
                case 5:
                    {
                        // Floors ending in 5 mix an Asset-type entry (id 2) with items 7 and 9,
                        // scaled by five, so floor 15 gives 10 of each.
                        itemReward = new AssetStruct(AssetType.Asset, 2, (challengeCount + 1) * 5); // Gem supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 7, (challengeCount + 1) * 5); // Rune UNBREAK supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 9, (challengeCount + 1) * 5); // Rune revival
                        reward.Add(itemReward);
                        break;
                    }
                case 0:
                    {
                        // Floors ending in 0 double that multiplier: floor 30 has challengeCount 3
                        // and gives 40 of each.
                        itemReward = new AssetStruct(AssetType.Asset, 2, (challengeCount + 1) * 10); // Gem supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 7, (challengeCount + 1) * 10); // unbreakable supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 9, (challengeCount + 1) * 10); // Rune revival
                        reward.Add(itemReward);
                        break;
                    }
            }
            return reward;
        }

        /// <summary>
        /// Uses the same last-digit split as GetClearReward. It adds coins for digits other than 0
        /// and 5, and it scales item amounts by the full level rather than by the tens.
        /// </summary>
        public static List<AssetStruct> GetObtainableItems(int towerLevel)
        {
            List<AssetStruct> reward = new List<AssetStruct>();
            int tierRate = towerLevel % 10;
            int challengeCount = towerLevel / 10;
            AssetStruct itemReward = null;

            switch (tierRate)
            {
                case 1:
                case 3:
                case 6:
                case 8:
                    {
                        // Coins are Asset id 1 at (tens + 1) × 1000. Level 23 gives 3000 coins,
                        // and the four items below get 23 each.
                        itemReward = new AssetStruct(AssetType.Asset, 1, (challengeCount + 1) * 1000); // coin supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 1, (towerLevel)); // weapon supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 2, (towerLevel)); // chakram supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 3, (towerLevel)); // dart supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 10, (towerLevel)); // rune supply
                        reward.Add(itemReward);
                        break;
                    }
                case 2:
                case 4:
                case 7:
                case 9:
                    {
                        itemReward = new AssetStruct(AssetType.Asset, 1, (challengeCount + 1) * 1000); // coin supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 4, (towerLevel)); // potion supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 5, (towerLevel)); // supoort supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 6, (towerLevel)); // revive supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 11, (towerLevel)); // food supply
                        reward.Add(itemReward);
                        break;
                    }
                case 5:
                    {
                        // Only the Asset id 2 entry uses the tens count; the items use level × 5.
                        // Level 15 therefore yields 10 of id 2 and 75 each of items 7 and 9.
                        itemReward = new AssetStruct(AssetType.Asset, 2, (challengeCount + 1) * 5); // Gem supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 7, (towerLevel) * 5); // Rune UNBREAK supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 9, (towerLevel) * 5); // Rune revival
                        reward.Add(itemReward);
                        break;
                    }
                case 0:
                    {
                        // Level 20 yields 30 of Asset id 2 and 200 each of items 7 and 9.
                        itemReward = new AssetStruct(AssetType.Asset, 2, (challengeCount + 1) * 10); // Gem supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 7, (towerLevel) * 10); // unbreakable supply
                        reward.Add(itemReward);
                        itemReward = new AssetStruct(AssetType.Item, 9, (towerLevel) * 10); // Rune revival
                        reward.Add(itemReward);
                        break;
                    }
            }
            return reward;
        }
    }

    /// <summary>
    /// One floor's rewards, split into the group for the first clear and the group for repeat
    /// clears.
    /// </summary>
    [System.Serializable]
    public class FloorReward
    {
        [SerializeField] private GroupAssetStruct firstClearRewards;
        [SerializeField] private GroupAssetStruct repeatRewards;

        public GroupAssetStruct FirstClearRewards
        {
            get
            {
                return firstClearRewards;
            }
        }

        public GroupAssetStruct RepeatRewards
        {
            get
            {
                return repeatRewards;
            }
        }
    }
}
