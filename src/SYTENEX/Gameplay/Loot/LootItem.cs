/*
 * World pickup spawned from loot. Init places the item, stores a copy of the asset it grants, sets
 * its icon and activates it, keeping the border collider off for its first 0.2 seconds. OnImpact
 * runs the SegmentItem behaviour, shows a pooled effect and a text log of the loot value at the
 * item's position.
 */
using UnityEngine;
using DG.Tweening;
using SYTENEX.Combat;
using SYTENEX.Common.Pooling;
using SYTENEX.Data;
using SYTENEX.Segment;

namespace SYTENEX.Gameplay.Loot {

        /// <summary>
        /// Handling interactions in world
        /// </summary>
        public class LootItem : SegmentItem {

                #region Serialized Fields
                [SerializeField] private ObjectPoolItem impactFxItem;
                [SerializeField] private BoxCollider2D boder;
                [SerializeField] private SpriteRenderer lootItemVisual;
                [SerializeField] private AssetStruct assetStruct;
                #endregion
                
                public void Init(AssetStruct assetStruct, Vector3 position, int value)
                {
                        // value is a field inherited from SegmentItem and is set apart from the
                        // asset's own Value.
                        this.value = value;
                        transform.position = position;
                        
                        // Reset boder
                        boder.enabled = false;
                        // Invoke finds the method by its name string, so renaming EnableBoder
                        // would stop the border from ever being re-enabled, with no compile error.
                        Invoke("EnableBoder", 0.2f);
                        
                        // Init Amount
                        this.assetStruct = assetStruct.GetClone();
                        lootItemVisual.sprite = ScriptableObjectData.ItemDatabase.GetItemTemplate(assetStruct).ItemIcon;
                        
                        // show item in game world
                        gameObject.SetActive(true);
                }
                
                /// <summary>
                /// Call when player hit the loot item
                /// </summary>
                public override void OnImpact ()
                {
                        base.OnImpact();

                        var fxImpactItem = ObjectPooler.Instance.GetPooledObject(impactFxItem);
                        // The position is captured once, so the effect and the text log use the
                        // same spot.
                        var impactPosition = transform.position;
                        if (fxImpactItem != null) {
                                fxImpactItem.transform.position = impactPosition;
                                fxImpactItem.SetActive(true);
                        }

                        // show text log
                        var textLog = ScriptableObjectData.GameplayPrefabs.GetTextLogInstance();
                        // The text shows the asset's Value as returned by GetLootItem.
                        textLog.GetComponent<CombatTextLog>().LogLoot(GetLootItem().Value, impactPosition);
                }

                private void EnableBoder () {
                        boder.enabled = true;
                }

                public override AssetStruct GetLootItem() {
                        return assetStruct.GetClone();
                }
        }
}
