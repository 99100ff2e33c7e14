/*
 * Inspector-editable loot entry: which asset drops, its percent drop chance, and the numbers used
 * to size the drop. IsDropLoot rolls the chance. GetLootItemDataConfig builds a new entry from
 * this one's settings and sets the new entry's asset amount from the base and raise values scaled
 * by two multipliers. The entry it is called on keeps its configured amount.
 */
using System;
using SYTENEX.Data;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SYTENEX.Gameplay.Loot {
        
        #region Public Methods

        [Serializable]
        public struct LootItemData {

                #region Variables
                [SerializeField] 
                private AssetStruct assetStruct;

                [SerializeField] 
                private float dropRate;

                [SerializeField] 
                private int baseValue;

                [SerializeField] 
                private int raiseValue;

                [SerializeField] 
                private int deltaValue;
                
                /// <summary>
                /// The value var to alternative switching among baseValue and raiseValue
                /// </summary>
                [Range(1, 30)]
                public int generateNumber;
                #endregion

                #region Properties
                
                public AssetStruct AssetStruct {
                        get {
                                return assetStruct;
                        }
                }

                public int BaseValue {
                        get {
                                return baseValue;
                        }
                }

                public float DropRate {
                        get {
                                return dropRate;
                        }
                }

                #endregion
                #region Methods

                public bool IsDropLoot () {
                        // Unity's float Random.Range includes both ends, so a roll between 1 and
                        // 100 means a rate of 100 or more always drops, a rate of 25 drops about a
                        // quarter of the time, and a rate below 1 never drops.
                        return Random.Range(1f, 100f) <= DropRate;
                }

                public void Init (AssetStruct assetStruct, float dropRate, int baseValue, int raiseValue, int deltaValue = 0) {
                        this.assetStruct = assetStruct.GetClone();
                        this.dropRate = dropRate;
                        this.baseValue = baseValue;
                        this.raiseValue = raiseValue;
                        this.deltaValue = deltaValue;
                }

                private void CalculateLootItemValue (int baseMultiplier, int raiseMultiplier) {
                        // Example: baseValue 10, raiseValue 5 and multipliers 2 and 3 give 10*2 +
                        // 5*3 = 35; deltaValue and generateNumber play no part.
                        assetStruct.Value = BaseValue * baseMultiplier + raiseValue * raiseMultiplier;
                }

                /// <summary>
                /// Use this method to get all necessary transaction data contain a LootItem
                /// </summary>
                public LootItemData GetLootItemDataConfig (int baseMultiplier, int raiseMultiplier) {
                        LootItemData lootItemDataConfig = new LootItemData();
                        lootItemDataConfig.Init(assetStruct, DropRate, BaseValue, raiseValue, deltaValue);
                        // Runs on the new local entry, so the configured entry keeps its settings
                        // and its asset is never assigned a computed value.
                        lootItemDataConfig.CalculateLootItemValue(baseMultiplier, raiseMultiplier);
                        return lootItemDataConfig;
                }
                #endregion
        }
        #endregion
}
