using SYTENEX.Combat;
using UnityEngine;

namespace SYTENEX.Gameplay {
        /// <summary>
        /// Wall that takes one health per hit whatever the damage, and changes sprite as it cracks.
        /// </summary>
        public class HiddenWall : BreakableObject {

                #region Serialized Fields
                [SerializeField] protected SpriteRenderer brokenVisual;
                [SerializeField] protected Sprite brokenSprite1;
                [SerializeField] protected Sprite brokenSprite2;
                [SerializeField] protected ParticleSystem fxBroke;
                #endregion
                
                #region Methods
                public override void GetDamaged(Damage damage) {
                        // The damage value is ignored; each hit costs exactly one health.
                        currentHealth -= 1;
                        fxBroke.Play();
                        
                        // At one health left the sprite switches to the second crack image, and
                        // above that to the first; for example, a wall with 3 health shows the
                        // first after the first hit and the second after the second hit.
                        if (currentHealth == 1) {
                                brokenVisual.sprite = brokenSprite2;
                        }
                        else if (currentHealth <= 0) {
                                OnBroke();
                        }
                        else {
                                brokenVisual.sprite = brokenSprite1;
                        }
                        SoundManager.Instance.PlaySfxGameplay(sfxBroke);
                }

                /// <summary>
                /// The base method is not called, so the break sound comes only from GetDamaged.
                /// </summary>
                protected override void OnBroke() {
                        brokenVisual.gameObject.SetActive(false);
                        // The collider is turned off so the broken wall no longer blocks or takes
                        // hits.
                        objectCollider.enabled = false;
                }

                #endregion
        }
}
