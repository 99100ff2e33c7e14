/*
 * Token pickup that, when collected, runs the SegmentItem behaviour and then places a pooled
 * impact effect at the token's position, skipping the effect when the pool returns none. Trigger
 * handling is not overridden here, so SegmentItem's handling applies.
 */
using UnityEngine;
using SYTENEX.Segment;
using SYTENEX.Common.Pooling;

namespace SYTENEX.Gameplay {
        
        #region Public Methods

        public class MissionTokenItem : SegmentItem {
                #region SerializedFields

                [SerializeField] private ObjectPoolItem fxImpactItem;

                #endregion
                
                #region Methods
                /// <summary>
                /// Call when player hit the token
                /// </summary>
                public override void OnImpact ()
                {
                        base.OnImpact();

                        // active object
                        var fxImpactGo = ObjectPooler.Instance.GetPooledObject(fxImpactItem);
                        if (fxImpactGo != null) {
                                fxImpactGo.transform.position = transform.position;
                                fxImpactGo.SetActive(true);
                        }
                }
                
                #endregion
        }
        #endregion
}
