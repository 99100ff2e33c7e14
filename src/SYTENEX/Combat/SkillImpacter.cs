/*
 * Short-lived 2D trigger hitbox that forwards contacts to its assigned skill, then after timeLife
 * seconds tells the skill damage is finished and deactivates itself. DefineSkill must run before
 * any contact.
 */
using UnityEngine;
using SYTENEX.Gameplay;

namespace SYTENEX.Combat
{
	public class SkillImpacter : MonoBehaviour, ISkillImpactor 
	{
		private ISkill iSkill;
		/// <summary>
		/// Zero or less skips the timed shutdown.
		/// </summary>
		[SerializeField] protected float timeLife = 0.05f;
		public void DefineSkill( ISkill iSkill ) {
			this.iSkill = iSkill;
		}
		public void ImpactOnTarget( IImpactableObject target ) {
			iSkill.ImpactOnTarget( target );
		}
		public void SetActive( bool isActive ) {
			gameObject.SetActive( isActive );
		}
		protected virtual void OnEnable() {
			if ( timeLife > 0f ) {
				Invoke( "DisableImpacter",timeLife );
			}
		}
		void DisableImpacter() {
			if ( iSkill != null ) {
				iSkill.OnFinishCausingDamage();
			}
			SetActive( false );
		}
		void OnTriggerEnter2D( Collider2D col ) {
			// Colliders without an impactable object are ignored.
			if ( DefinedImpactableObject.GetImpactableObject( col ) != null ) {
				ImpactOnTarget( DefinedImpactableObject.GetImpactableObject( col ) );
			}
		}
		protected void DisableObject() {
			SetActive( false );
		}
	}
}
