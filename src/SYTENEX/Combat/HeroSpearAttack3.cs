/*
 * Runs the third step of the combo. It follows the same pattern as the earlier steps but hands off
 * to attack4. EnterState starts the cooldown, plays attack3 and lunges forward, freezing gravity
 * in the air. The first timed action makes the hit area live, and the second switches to attack4
 * if OnInputAttack set isKeepAttack after entry. Otherwise the animation end unlocks gravity and
 * picks the air fall or idle state from where the character is.
 */
using UnityEngine;

namespace SYTENEX.Combat{
    public class HeroSpearAttack3 : CharacterSkill
    {
        /// <summary>
        /// Only OnInputAttack sets this flag here; OnTriggerSkill ignores every skill in this step.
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
            // Both action times are scaled by 1/timeScale. At timeScale 0.5, a 0.3 frame fires at
            // 0.6, matching the slowed animation.
            skillActions[0].SetupAction(skillActions[0].TimeFrame / timeScale, OnTriggerMainEvent);
            skillActions[1].SetupAction(skillActions[1].TimeFrame / timeScale, CheckForBlendCombo);
        }

        public override void EnterState()
        {
            ResetActionTrigger();
            movement.Stop();
            isReady          = false;
            animDuration     = 0;
            // The onRefreshed callback is scheduled cooldown seconds from entry, which ends the
            // unavailable period begun by isReady = false.
            Invoke(onRefreshed, cooldown);
            // Reset after the cooldown is scheduled, so only presses made during this step can
            // chain into attack4.
            isKeepAttack = false;
            anim.PlayAnimationHash(CharacterAnimation.attack3Hash, false, timeScale);
            // In the air the vertical fall is held for the whole attack while the horizontal lunge
            // below still applies.
            if(movement.IsInTheAir){
                movement.LockGravity = true;
            }
            // This lunge keeps going until OnTriggerMainEvent or ExitState calls Stop.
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
            // Unavailable skills return early, leaving the current state untouched.
            if(!IsAvailable()){
                return;
            }
            stateMachine.ChangeState(Name());
            anim.PlayAnimationHash(CharacterAnimation.attack3Hash, false, timeScale);
        }

        public override void OnTriggerMainEvent()
        {
            skillImpacter.SetActive(true);
            PlaySlashEffect();
            DoShake();
            // Stopping here ends the forward lunge at the moment the hit area becomes active.
            movement.Stop();
        }

        private void CheckForBlendCombo(){
            // Facing can only flip toward the held side, and only when it differs from the current
            // facing.
            if(isKeepAttack){
                //check for change direction while attack.
                if(inputManager.IsInputLeft && movement.Direction == Direction.RIGHT){
                    movement.SetDirection(Direction.LEFT);
                }else 
                if(inputManager.IsInputRight && movement.Direction == Direction.LEFT){
                    movement.SetDirection(Direction.RIGHT);
                }
                
                // Changing state by the attack4 name hands control to that step, which starts its
                // own lunge in the facing chosen here.
                stateMachine.ChangeState(CharacterAnimation.attack4);
                return;
            }
        }

        protected override void OnAnimationEnd()
        {
            // Gravity is unlocked first so that the air check below reflects the character's real
            // position.
            movement.LockGravity = false;
            if(inputManager.IsInputLeft){
                    movement.SetDirection(Direction.LEFT);
                }else 
                if(inputManager.IsInputRight){
                    movement.SetDirection(Direction.RIGHT);
                }
            // Airborne characters fall through the airAttackFall state; grounded characters return
            // to idle.
            if(movement.IsInTheAir){
                anim.PlayAnimationHash(CharacterAnimation.doubleJumpFallHash, false);
                stateMachine.ChangeState(StateMachine.airAttackFall);
                return;
            }
            
            anim.PlayAnimationHash(CharacterAnimation.idleHash, false);
            stateMachine.ChangeState(StateMachine.idle);
        }

        /// <summary>
        /// Triggers from other skills are ignored, so only a direct attack press can continue the
        /// combo from here.
        /// </summary>
        public override void OnTriggerSkill(ISkill skill)
        {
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
            // Sub audio plays only if this attack dealt damage, while main audio plays either way.
            if(totalDamageCaused > 0){
                PlaySubAudio();
            }
        }
    }
}
