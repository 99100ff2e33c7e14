/*
 * Third combo swing, keyed by attack3. Entering clears the keep-attack flag and only attack input
 * sets it again, since OnTriggerSkill has an empty body. Two timed actions scaled by timeScale
 * fire the hit (impacter, slash particles, shake) and then the combo check. A set flag at the
 * check or at the end of the animation turns the hero toward opposing input and moves the state
 * machine to attack4; otherwise the animation end returns to idle.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroMeleeAttack3 : CharacterSkill
    {
        private bool isKeepAttack;
        [SerializeField] protected SkillImpacter skillImpacter;
        [SerializeField] protected ParticleSystem fxSlash;
        
        public override void OnStart()
        {
            base.OnStart();
            skillImpacter.DefineSkill(this);
        }
        
        public override void SetUpSkillActions()
        {
            // Frame times are divided by timeScale so the events follow the scaled clip: 0.5 s at
            // timeScale 2 fires at 0.25 s.
            skillActions[0].SetupAction(skillActions[0].TimeFrame / timeScale, OnTriggerMainEvent);
            skillActions[1].SetupAction(skillActions[1].TimeFrame / timeScale, CheckForBlendCombo);
        }

        public override void EnterState()
        {
            base.EnterState();
            isKeepAttack = false;
        }
        
        public override string Name()
        {
            return CharacterAnimation.attack3;
        }
        
        public override void OnInputAttack()
        {
            isKeepAttack = true;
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
        
        private void CheckForBlendCombo()
        {
            if (isKeepAttack)
            {
                // The hero turns only when the held direction opposes the current facing.
                if (inputManager.IsInputLeft && movement.Direction == Direction.RIGHT)
                {
                    movement.SetDirection(Direction.LEFT, true);
                }
                else if (inputManager.IsInputRight && movement.Direction == Direction.LEFT)
                {
                    movement.SetDirection(Direction.RIGHT, true);
                }
                stateMachine.ChangeState(CharacterAnimation.attack4);
            }
        }

        protected override void OnAnimationEnd()
        {
            if (isKeepAttack)
            {
                if (inputManager.IsInputLeft && movement.Direction == Direction.RIGHT)
                {
                    movement.SetDirection(Direction.LEFT, true);
                }
                else if (inputManager.IsInputRight && movement.Direction == Direction.LEFT)
                {
                    movement.SetDirection(Direction.RIGHT, true);
                }
                
                stateMachine.ChangeState(CharacterAnimation.attack4);
            }
            else
            {
                anim.PlayAnimation(StateMachine.idle);
                stateMachine.ChangeState(StateMachine.idle);
            }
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
