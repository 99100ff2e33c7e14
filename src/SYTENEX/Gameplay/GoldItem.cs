/*
 * Pickup that is collected on any trigger contact. OnTriggerEnter2D goes straight to OnImpact
 * without checking what entered. OnImpact runs the SegmentItem behaviour, then places a pooled
 * impact effect at the gold's position.
 */
using UnityEngine;
using SYTENEX.Segment;
using SYTENEX.Common.Pooling;

namespace SYTENEX.Gameplay {
        
        #region Public Methods

        public class GoldItem : SegmentItem {
                #region SerializedFields

                [SerializeField] private ObjectPoolItem impactFxItem;

                #endregion
                
                #region Methods
                protected override void OnTriggerEnter2D(Collider2D col) {
                        OnImpact();
                }

                /// <summary>
                /// Call when player hit gold
                /// </summary>
                public override void OnImpact ()
                {
                        base.OnImpact();

                        // active object
                        var impactFxGo = ObjectPooler.Instance.GetPooledObject(impactFxItem);
                        // When the pool returns null the effect is skipped, but the pickup still
                        // counts.
                        if (impactFxGo != null) {
                                impactFxGo.transform.position = transform.position;
                                impactFxGo.SetActive(true);
                        }
                }
                
                #endregion
        }
        #endregion
}
