/*
 * A breakable object that, once broken, hides itself, shows a pooled break effect where it stood
 * and drops loot from its LootComponent. OnBroke runs the base behaviour first, which plays the
 * break sound, and then deactivates the object. It reads the transform position after
 * deactivation; an inactive object's transform still holds its position.
 */
using SYTENEX.Combat;
using SYTENEX.Common.Pooling;
using SYTENEX.Data;
using SYTENEX.Gameplay.Loot;
using UnityEngine;

namespace SYTENEX.Gameplay {
        public class BreakableItem : BreakableObject, ILootableObject {
                
                #region Serialized Fields
                [SerializeField] protected GameObject            visual;
                [SerializeField] protected ObjectPoolItem              fxBrokeItem;
                #endregion
                
                #region Methods
                public void GenerateLootItem (Vector3 atPosition) {
                        // Loot is optional for each object: without a LootComponent an error is
                        // logged and nothing drops.
                        var lootComp = GetComponent<LootComponent>();
                        if (lootComp != null) {
                                lootComp.GenerateLootItems(atPosition);
                        }
                        else {
                                Debug.LogError("<LootComponent> not found on " + gameObject.name);
                        }
                }

                protected override void OnBroke () {
                        base.OnBroke();
                        
                        // Hide the broken object
                        gameObject.SetActive(false);
                        
                        var brokenPosition = this.transform.position;
                        
                        // Active fx
                        var fxBroke = ObjectPooler.Instance.GetPooledObject(fxBrokeItem);
                        // When the pool returns null the effect is skipped, but the loot still
                        // drops.
                        if (fxBroke != null) {
                                fxBroke.transform.position = brokenPosition;
                                fxBroke.SetActive(true);
                        }
                        
                        // Drop loot items
                        GenerateLootItem(brokenPosition);
                }
                #endregion
        }
}
