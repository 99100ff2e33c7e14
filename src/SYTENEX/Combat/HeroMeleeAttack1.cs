/*
 * First swing of a sword combo. Entering the state clears the keep-attack flag; attack input or a
 * swordAttack1 skill trigger during the swing sets it. Two timed actions, scaled by timeScale,
 * first fire the hit (impacter enabled, slash particles, shake) and then run a combo check. If the
 * flag is set at the check or when the animation ends, the hero may turn toward the held direction
 * and the state machine moves to attack2; otherwise the end of the animation returns to idle.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroMeleeAttack1 : CharacterSkill
    {
        private bool isKeepAttack;
        [SerializeField] protected SkillImpacter skillImpacter;
        [SerializeField] protected ParticleSystem fxSlash;
        
        public override void OnStart()
        {
            base.OnStart();
            // Binds the impacter to this skill before any swing can enable it.
            skillImpacter.DefineSkill(this);
        }
        
        public override void SetUpSkillActions()
        {
            // Frame times are divided by timeScale to match the scaled animation: a 0.3 s frame at
            // timeScale 1.5 fires at 0.2 s.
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
            return CharacterAnimation.swordAttack1;
        }
        
        public override void OnInputAttack()
        {
            isKeepAttack = true;
        }

        public override void BeTriggered()
        {
            if (!IsAvailable()) return;
            // Unlike the later combo steps, this class changes state without playing an animation
            // itself.
            stateMachine.ChangeState(Name());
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
                // The hero turns only when the held input opposes the current facing, so holding
                // the facing direction causes no flip.
                if (inputManager.IsInputLeft && movement.Direction == Direction.RIGHT)
                {
                    movement.SetDirection(Direction.LEFT, true);
                }
                else if (inputManager.IsInputRight && movement.Direction == Direction.LEFT)
                {
                    movement.SetDirection(Direction.RIGHT, true);
                }
                stateMachine.ChangeState(CharacterAnimation.attack2);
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
                stateMachine.ChangeState(CharacterAnimation.attack2);
            }
            else
            {
                anim.PlayAnimation(StateMachine.idle);
                stateMachine.ChangeState(StateMachine.idle);
            }
        }

        public override void OnTriggerSkill(ISkill skill)
        {  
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
