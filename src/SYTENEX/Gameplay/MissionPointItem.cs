/*
 * Collectible that flies to whatever touched it. A trigger contact looks the collider up in
 * DefinedImpactableObject; if the owner has components, the item is collected at once when within
 * rangeToImpact of their centre. Otherwise the component is enabled, and LateUpdate pulls the item
 * toward that centre each frame until it comes in range. Collection runs SegmentItem's OnImpact
 * and places a pooled effect at the target's centre.
 */
using UnityEngine;
using SYTENEX.Segment;
using SYTENEX.Common.Pooling;
using SYTENEX.Combat;

namespace SYTENEX.Gameplay {
        
        #region Public Methods

        public class MissionPointItem : SegmentItem {
                #region SerializedFields

                [SerializeField]                private ObjectPoolItem  impactFxItem;
                [SerializeField]                private float            rangeToImpact = 0.5f;
                [SerializeField]                private float            speed = 10f;

                #endregion

                private IComponentManager targetComponent;

                #region Variables

                /// <summary>
                /// Grows by elapsed time each frame and is never reset here, so the pull speeds up:
                /// at speed 10 the item moves about 5 units per second after 0.5 s and about 20
                /// after 2 s.
                /// </summary>
                private float speedFactor;
                #endregion
                
                #region Methods
                protected override void OnTriggerEnter2D(Collider2D col) {
                        var impactable = DefinedImpactableObject.GetImpactableObject(col);
                        if (impactable != null) {
                                targetComponent = impactable.Components;
                                // Owners whose Components is null, such as BreakableObject, are
                                // ignored.
                                if (targetComponent != null) {
                                        if (IsInImpactRange()) {
                                                OnImpact(targetComponent.CenterPosition);
                                        }
                                        else {
                                                // mark the item want to go to
                                                this.enabled = true;
                                        }
                                }
                        }
                }

                private void LateUpdate() {
                        
                        // auto move
                        speedFactor += Time.deltaTime;
                        // targetComponent is read without a null check, so LateUpdate relies on
                        // the component being enabled only after a trigger has set a target.
                        transform.position = Vector3.MoveTowards(transform.position, targetComponent.CenterPosition, speed * Time.deltaTime * speedFactor);
                        if (IsInImpactRange()) {
                                OnImpact(targetComponent.CenterPosition);
                        }
                }

                private bool IsInImpactRange () {
                        // Only x and y count toward the distance, z is dropped; an offset of (0.3,
                        // 0.4) has length 0.5, which is not below the default 0.5 range.
                        var offsetToTarget = new Vector3(targetComponent.CenterPosition.x - transform.position.x, targetComponent.CenterPosition.y - transform.position.y, 0);
                        return offsetToTarget.magnitude < rangeToImpact;
                }
                
                /// <summary>
                /// Call when player hit missionpoint
                /// </summary>
                public void OnImpact (Vector3 position)
                {
                        // Calls the parameterless SegmentItem.OnImpact; this overload adds only
                        // the position for the effect.
                        base.OnImpact();

                        // active object
                        var impactFxGo = ObjectPooler.Instance.GetPooledObject(impactFxItem);
                        if (impactFxGo != null) {
                                impactFxGo.transform.position = position;
                                impactFxGo.SetActive(true);
                        }
                }
                
                #endregion
        }
        #endregion
}
