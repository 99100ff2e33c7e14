/*
 * Holds a serializable list of loot items and offers two operations on it. One builds a scaled
 * copy whose items come from each item's own multiplier method. The other picks a single item with
 * a weighted random roll over the items' drop rates.
 */
using System.Collections.Generic;
using UnityEngine;


namespace SYTENEX.Gameplay.Loot
{
    [System.Serializable]
    public class LootData
    {
        [SerializeField] private List<LootItemData> lootItems;

        public LootData()
        {
            this.lootItems = new List<LootItemData>();
        }

        public List<LootItemData> LootItems => lootItems;

        public void AddLootItemDataConfig(LootItemData item)
        {
            this.lootItems.Add(item);
        }

        /// <summary>
        /// Builds a new LootData with one converted item per source item, in the same order, so the
        /// cumulative drop rates keep their alignment.
        /// </summary>
        public LootData GetLootDataConfig(int baseMultiplier, int raiseMultiplier)
        {
            LootData lootData = new LootData();
            for (int i = 0; i < this.lootItems.Count; i++)
            {
                var lootItemConfig = this.lootItems[i].GetLootItemDataConfig(baseMultiplier, raiseMultiplier);
                lootData.AddLootItemDataConfig(lootItemConfig);
            }

            return lootData;
        }

        public LootItemData GetLootItemData()
        {
            // Rolls between 0 and 100 and walks a running total of DropRate, so the rates act as
            // percentages. For example, with rates 30 and 50, a roll of 45 passes 30 and stops at
            // 80, which picks the second item.
            float roll = Random.Range(0, 100.0f);
            float cumulativeRate = 0;

            for (int i = 0; i < this.lootItems.Count; i++)
            {
                cumulativeRate += this.lootItems[i].DropRate;
                if (roll <= cumulativeRate)
                {
                    return this.lootItems[i];
                }
            }

            // When the roll is above the sum of the rates (for example a total of 80 and a roll of
            // 90), or the list is empty, an empty LootItemData is returned instead of null.
            return new LootItemData();
        }
    }
}
