/*
 * Runs the second sword step. It is entered from attack1 and can chain into attack3. EnterState
 * plays attack2, starts the cooldown and lunges at moveSpeedOnAttack, locking gravity in the air.
 * At the first action time, OnTriggerMainEvent activates the hit area and halts the lunge. At the
 * second, CheckForBlendCombo looks at isKeepAttack and, if it is set, turns toward held input and
 * changes to attack3. Without a chain, the animation end unlocks gravity and returns to the air
 * fall or idle state.
 */
using UnityEngine;

namespace SYTENEX.Combat{
    public class HeroSwordAttack2 : CharacterSkill
    {
        /// <summary>
        /// Cleared in EnterState and set by an attack press or an attack1 trigger; it is checked
        /// only when the combo window action fires.
        /// </summary>
        private bool                        isKeepAttack;
        [SerializeField]
        protected  SkillImpacter            skillImpacter;      
        [SerializeField]
        protected  ParticleSystem           fxSlash;
        [SerializeField]
        protected  ParticleSystem           fxAirSlash;
        [SerializeField]
        private    float                    moveSpeedOnAttack = 5f ;

        public override void OnStart()
        {
            base.OnStart();
            skillImpacter.DefineSkill(this);
        }

        public override void SetUpSkillActions()
        {
            // Action times are scaled by 1/timeScale. At timeScale 2, a 0.5 frame fires after
            // 0.25, in step with the faster animation.
            skillActions[0].SetupAction(skillActions[0].TimeFrame / timeScale, OnTriggerMainEvent);
            skillActions[1].SetupAction(skillActions[1].TimeFrame / timeScale, CheckForBlendCombo);
        }

        public override void EnterState()
        {
            ResetActionTrigger();
            movement.Stop();
            // Clearing isReady with the onRefreshed call below makes the cooldown run cooldown
            // seconds from entry.
            isReady          = false;
            animDuration     = 0;
            anim.PlayAnimationHash(CharacterAnimation.attack2Hash, false, timeScale);
            Invoke(onRefreshed, cooldown);
            // Cleared on entry so that only presses during this step lead to attack3.
            isKeepAttack = false;

            // The gravity lock is released in OnAnimationEnd.
            if(movement.IsInTheAir){
                movement.LockGravity = true;
            }
            movement.MoveWithSpeed(moveSpeedOnAttack * movement.Direction);
        }

        public override void ExitState()
        {
            base.ExitState();
            movement.Stop();
        }

        public override void OnInputAttack(){
            isKeepAttack = true;
        }

        public override void BeTriggered(){
            // Requests made while the skill is unavailable are ignored completely.
            if(!IsAvailable()){
                return;
            }
            stateMachine.ChangeState(Name());
            anim.PlayAnimationHash(CharacterAnimation.attack2Hash, false, timeScale);
        }

        public override void OnTriggerMainEvent()
        {
            skillImpacter.SetActive(true);
            PlaySlashEffect();
            DoShake();
            // The lunge started on entry ends here, at the hit frame.
            movement.Stop();
        }

        private void CheckForBlendCombo(){
            // If no press is pending, the step continues to its animation end.
            if(isKeepAttack){
                //check for change direction while attack.
                if(inputManager.IsInputLeft && movement.Direction == Direction.RIGHT){
                    movement.SetDirection(Direction.LEFT);
                }else 
                if(inputManager.IsInputRight && movement.Direction == Direction.LEFT){
                    movement.SetDirection(Direction.RIGHT);
                }

                // Switching by the attack3 name passes control to that step, using the facing just
                // chosen.
                stateMachine.ChangeState(CharacterAnimation.attack3);
                return;
            }
        }

        protected override void OnAnimationEnd()
        {
            // Unlocking gravity first makes the IsInTheAir check below reflect whether the
            // character is really airborne.
            movement.LockGravity = false;
            if(inputManager.IsInputLeft){
                movement.SetDirection(Direction.LEFT);
            }else 
            if(inputManager.IsInputRight){
                movement.SetDirection(Direction.RIGHT);
                    }
            // Airborne characters continue into airAttackFall; grounded ones return to idle.
            if(movement.IsInTheAir){
                anim.PlayAnimationHash(CharacterAnimation.doubleJumpFallHash, false);
                stateMachine.ChangeState(StateMachine.airAttackFall);
                return;
            }
            
            anim.PlayAnimationHash(CharacterAnimation.idleHash, false);
            stateMachine.ChangeState(StateMachine.idle);
        }

        public override void OnTriggerSkill(ISkill skill)
        {
            // A trigger from the skill named attack1 counts as a chaining press.
            if(string.Equals(skill.Name(),CharacterAnimation.attack1)){
                isKeepAttack = true;
            }
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }

        protected void PlaySlashEffect(){
            if(movement.IsInTheAir){
                fxAirSlash.Play();
                return;
            }
            fxSlash.Play();
        }

        public override void OnFinishCausingDamage(){
            PlayMainAudio();
            // The extra sound marks a connected slash, since totalDamageCaused must be positive.
            if(totalDamageCaused > 0){
                PlaySubAudio();
            }
        }
    }
}
