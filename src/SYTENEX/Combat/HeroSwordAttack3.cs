/*
 * Runs the third sword step, which links attack2 to attack4. Entry resets the trigger state,
 * starts the cooldown, plays attack3 and lunges forward, with gravity frozen if airborne. The
 * first timed action activates the hit area with a slash effect and shake, then halts the lunge.
 * The second action moves to attack4 only if OnInputAttack set isKeepAttack since entry. Otherwise
 * the animation end unlocks gravity and returns to the air fall or idle state.
 */
using UnityEngine;

namespace SYTENEX.Combat{
    public class HeroSwordAttack3 : CharacterSkill
    {
        /// <summary>
        /// Only OnInputAttack sets this flag here. Triggers from other skills don't, since
        /// OnTriggerSkill is empty.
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
            // Dividing by timeScale keeps both actions on the same animation frames at any
            // playback speed; for example, 0.6 at timeScale 1.5 becomes 0.4.
            skillActions[0].SetupAction(skillActions[0].TimeFrame / timeScale, OnTriggerMainEvent);
            skillActions[1].SetupAction(skillActions[1].TimeFrame / timeScale, CheckForBlendCombo);
        }

        public override void EnterState()
        {
            ResetActionTrigger();
            movement.Stop();
            isReady          = false;
            animDuration     = 0;
            // onRefreshed runs cooldown seconds after entry and ends the unavailable period
            // started by clearing isReady.
            Invoke(onRefreshed, cooldown);
            // Presses from the previous step are discarded so they can't skip this one.
            isKeepAttack     = false;
            
            anim.PlayAnimationHash(CharacterAnimation.attack3Hash, false, timeScale);
            // When airborne, gravity stays locked until OnAnimationEnd, while the lunge below
            // still moves the character horizontally.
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
            // An unavailable skill leaves the current state and animation unchanged.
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
            // The lunge is stopped here so the character stays put while the hit area is active.
            movement.Stop();
        }

        private void CheckForBlendCombo(){
            // The flag is only checked at this action time, so presses after it no longer chain.
            if(isKeepAttack){
                //check for change direction while attack.
                if(inputManager.IsInputLeft && movement.Direction == Direction.RIGHT){
                    movement.SetDirection(Direction.LEFT);
                }else 
                if(inputManager.IsInputRight && movement.Direction == Direction.LEFT){
                    movement.SetDirection(Direction.RIGHT);
                }

                // This switches to the attack4 state, with facing already matched to held input.
                stateMachine.ChangeState(CharacterAnimation.attack4);
                return;
            }
        }

        protected override void OnAnimationEnd()
        {
            // Gravity is unlocked before either exit path, so neither path leaves it frozen.
            movement.LockGravity = false;
            if(inputManager.IsInputLeft){
                    movement.SetDirection(Direction.LEFT);
                }else 
                if(inputManager.IsInputRight){
                    movement.SetDirection(Direction.RIGHT);
                }
            // Airborne characters go into the air fall state and grounded ones into idle.
            if(movement.IsInTheAir){
                anim.PlayAnimationHash(CharacterAnimation.doubleJumpFallHash, false);
                stateMachine.ChangeState(StateMachine.airAttackFall);
                return;
            }
            
            anim.PlayAnimationHash(CharacterAnimation.idleHash, false);
            stateMachine.ChangeState(StateMachine.idle);
        }

        /// <summary>
        /// No skill trigger affects this step.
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
            if(totalDamageCaused > 0){
                // Sub audio plays only when damage was dealt, and main audio plays every time.
                PlaySubAudio();
            }
        }
    }
}
