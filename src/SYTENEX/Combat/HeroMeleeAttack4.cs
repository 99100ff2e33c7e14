/*
 * Final combo swing, keyed by attack4. BeTriggered enters the state and plays its clip; the main
 * event enables the impacter, plays the slash particles and shakes. This class defines no combo
 * check of its own, and the end of the animation always returns the hero to idle.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroMeleeAttack4 : CharacterSkill
    {
        private bool isKeepAttack;
        [SerializeField] protected SkillImpacter skillImpacter;
        [SerializeField] protected ParticleSystem fxSlash;
        
        public override void OnStart()
        {
            base.OnStart();
            skillImpacter.DefineSkill(this);
        }

        public override void EnterState()
        {
            base.EnterState();
            isKeepAttack = false;
        }
        
        public override string Name()
        {
            return CharacterAnimation.attack4;
        }

        public override void BeTriggered()
        {
            if (!IsAvailable()) return;
            stateMachine.ChangeState(Name());
            anim.PlayAnimation(Name());
        }
        
        public override void OnTriggerMainEvent()
        {
            skillImpacter.SetActive(true);
            fxSlash.Play();
            DoShake();
        }
        
        /// <summary>
        /// Last step of the chain, so attack input has no effect here and the hero always goes
        /// idle.
        /// </summary>
        protected override void OnAnimationEnd()
        {
            anim.PlayAnimation(StateMachine.idle);
            stateMachine.ChangeState(StateMachine.idle);
        }

        public override void OnTriggerSkill(ISkill skill)
        {  
            
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }
    }
}
