/*
 * A base trap that damages any impactable object entering its trigger, using its serialized
 * Damage, and provides name constants and empty virtual hooks for subclasses. LoopTrap passes
 * onActiveDamage and onDeactiveDamage to Invoke, so these strings must match its method names.
 */
using SYTENEX.Combat;
using SYTENEX.Segment;
using UnityEngine;

namespace SYTENEX.Gameplay
{
    public class Trap : MonoBehaviour, ISkillImpactor, ISegmentObject
    {
        public const string raise = "Raise";
        public const string hide = "Hide";
        
        public const string onActiveDamage = "OnActiveDamage";
        public const string onDeactiveDamage = "OnDeactiveDamage";
        
        
        public const string trigger = "Trigger";
        
        [SerializeField] protected Damage damage = new Damage();
        
        
        public void DefineSkill(ISkill iSkill)
        {
        }

        /// <summary>
        /// A null target is skipped; subclasses can override this to change what contact does.
        /// </summary>
        public virtual void ImpactOnTarget(IImpactableObject target)
        {
            target?.GetDamaged(damage);
        }

        /// <summary>
        /// Reports this object to the segment system as a trap.
        /// </summary>
        public virtual SegmentObjectType Type => SegmentObjectType.Trap;
        public virtual void OnActive()
        {
        }

        public virtual void OnImpact()
        {
        }

        public virtual void Spawn()
        {
        }
      
        protected virtual void OnTriggerEnter2D(Collider2D col)
        {
            ImpactOnTarget(DefinedImpactableObject.GetImpactableObject(col));
        }
    }
}
