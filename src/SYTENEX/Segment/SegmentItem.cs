/*
 * Collectible segment object that registers itself with GameplayController in Awake. Any trigger
 * entry calls OnImpact, which reports the item to GameplayController, deactivates it and plays its
 * impact sound. GetLootItem returns null unless a subclass overrides it, and Value defaults to 1.
 */
using UnityEngine;
using SYTENEX.Gameplay;
using SYTENEX.Data;

namespace SYTENEX.Segment
{
    public class SegmentItem : SegmentObject
    {
        [SerializeField]
        protected SfxGameplay sfxImpact;
        [SerializeField]
        protected int value = 1;

        public int Value
        {
            get
            {
                return this.value;
            }
        }

        public virtual AssetStruct GetLootItem()
        {
            return null;
        }

        protected virtual void Awake()
        {
            this.RegisterSegmentObject();
        }

        protected virtual void OnTriggerEnter2D(Collider2D col)
        {
            this.OnImpact();
        }

        protected virtual void RegisterSegmentObject()
        {
            GameplayController.RegisterASegmentItem(this);
        }

        public override void OnImpact()
        {
            GameplayController.OnImpactSegmentItem(this);

            gameObject.SetActive(false);
            SoundManager.Instance.PlaySfxGameplay(sfxImpact);
        }
    }

}
