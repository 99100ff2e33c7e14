/*
 * Base for scene objects that take damage. On each enable it registers its collider with
 * DefinedImpactableObject, so hit detection can map the collider back to this object, and it
 * restores full health. GetDamaged subtracts the damage and calls OnBroke once health reaches zero
 * or below. Subclasses override OnBroke for their own break effects.
 */
using System;
using SYTENEX.Combat;
using SYTENEX.Common.Pooling;
using SYTENEX.Gameplay.Loot;
using UnityEngine;

namespace SYTENEX.Gameplay {
        public class BreakableObject : MonoBehaviour, IImpactableObject {
                #region IImpactAble

                public IComponentManager Components {
                        // Returns null, so code reading Components must handle a breakable that
                        // has no component manager.
                        get { return null; }
                }

                #endregion
                
                #region Serialized Fields
                [SerializeField] protected BoxCollider2D         objectCollider;
                [SerializeField] protected SfxGameplay           sfxBroke;

                [SerializeField] protected float originHealth;
                [SerializeField] protected float currentHealth;
                #endregion
                
                #region Methods

                public virtual void DefineItsCollider () {
                        DefinedImpactableObject.DefineImpactableCollider(GetComponent<Collider2D>(), this);
                }

                public virtual void GetDamaged (Damage damage) {
                        currentHealth -= damage.value;
                        // Overkill still counts as a break: with 10 health, a hit of 12 leaves -2
                        // and calls OnBroke.
                        if (currentHealth <= 0) {
                                OnBroke();
                        }
                }

                protected virtual void OnBroke () {
                        SoundManager.Instance.PlaySfxGameplay(sfxBroke);
                }

                public void AddRunOutOfHealthListener(Action listener) {
                }

                public void RemoveRunOutOfHealthListener(Action listener) {
                }

                protected virtual void OnEnable () {
                        // Define impactable collider
                        DefineItsCollider();

                        // Health resets on each enable, so a pooled object reused after breaking
                        // starts whole again.
                        currentHealth = originHealth;
                }
                #endregion
        }
}
