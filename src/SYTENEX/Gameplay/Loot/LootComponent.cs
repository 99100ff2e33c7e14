/*
 * Inspector-configured loot table for one object; GenerateLootItems hands the manual-loot flag,
 * the drop position and the item list to LootController, which does the spawning.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SYTENEX.Gameplay.Loot {
        #region Public Methods
        
        public class LootComponent : MonoBehaviour {
                
                #region Variables
                [SerializeField]
                private bool isManualLoot;
                
                [SerializeField] 
                private List<LootItemData> lootItems;

                public List<LootItemData> LootItems {
                        get {
                                return lootItems;
                        }
                }

                #endregion
                #region Methods
                public void GenerateLootItems (Vector3 lootPosition) {
                        LootController.GenerateLootItems(isManualLoot, lootPosition, lootItems);
                }
                #endregion
        }
        #endregion
}
