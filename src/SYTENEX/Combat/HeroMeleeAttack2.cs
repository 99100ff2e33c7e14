/*
 * Second swing of the sword combo, built like the first: entering clears the keep-attack flag,
 * attack input or a swordAttack1 skill trigger sets it, and two timed actions fire the hit and
 * then the combo check. A set flag at the check or at the end of the animation turns the hero
 * toward opposing input and moves the state machine to attack3; otherwise the animation end
 * returns to idle. BeTriggered both changes state and plays the clip named by swordAttack2.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroMeleeAttack2 : CharacterSkill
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
            // Dividing by timeScale keeps the hit and combo check aligned with the scaled
            // animation, e.g. a 0.4 s frame at timeScale 2 fires at 0.2 s.
            skillActions[0].SetupAction(skillActions[0].TimeFrame / timeScale, OnTriggerMainEvent);
            skillActions[1].SetupAction(skillActions[1].TimeFrame / timeScale, CheckForBlendCombo);
        }

        public override void EnterState()
        {
            base.EnterState();
            // Cleared after the base entry so input from the previous swing does not carry this
            // swing into the next one.
            isKeepAttack = false;
        }
        
        public override string Name()
        {
            return CharacterAnimation.swordAttack2;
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
                // The hero turns only when held input points against the current facing.
                if (inputManager.IsInputLeft && movement.Direction == Direction.RIGHT)
                {
                    movement.SetDirection(Direction.LEFT, true);
                }
                else if (inputManager.IsInputRight && movement.Direction == Direction.LEFT)
                {
                    movement.SetDirection(Direction.RIGHT, true);
                }
                stateMachine.ChangeState(CharacterAnimation.attack3);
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
                stateMachine.ChangeState(CharacterAnimation.attack3);
            }
            else
            {
                anim.PlayAnimation(StateMachine.idle);
                stateMachine.ChangeState(StateMachine.idle);
            }
        }

        public override void OnTriggerSkill(ISkill skill)
        {  
            // The check is against swordAttack1, so a trigger of that skill keeps this combo going
            // as well.
            if (string.Equals(skill.Name(), CharacterAnimation.swordAttack1))
            {
                isKeepAttack = true;
            }
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }
    }
}
