/*
 * Runs the second step of an attack combo. EnterState plays the attack2 animation, starts the
 * cooldown and lunges along the current facing, holding gravity if the character is airborne. Two
 * timed actions do the rest. The first opens the hit area, plays a slash effect and stops the
 * lunge. The second switches to attack3 if an attack press arrived after entry. Without that
 * press, OnAnimationEnd releases gravity, applies held facing and returns to idle or the air fall
 * state; isKeepAttack is the only state carried between the input callbacks and the combo check.
 */
using UnityEngine;

namespace SYTENEX.Combat{
    public class HeroSpearAttack2 : CharacterSkill
    {
        /// <summary>
        /// Set by OnInputAttack or by an attack1 trigger and cleared in EnterState;
        /// CheckForBlendCombo reads it once, when the second action fires.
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
            // Each action time is divided by timeScale to keep pace with the animation played at
            // that scale. For example, a TimeFrame of 0.4 at timeScale 2 fires after 0.2.
            skillActions[0].SetupAction(skillActions[0].TimeFrame / timeScale, OnTriggerMainEvent);
            skillActions[1].SetupAction(skillActions[1].TimeFrame / timeScale, CheckForBlendCombo);
        }

        public override void EnterState()
        {
            ResetActionTrigger();
            movement.Stop();
            // isReady stays false until onRefreshed is invoked cooldown seconds after entry, so
            // the cooldown counts from the start of the attack rather than from its end.
            isReady          = false;
            animDuration     = 0;

            anim.PlayAnimationHash(CharacterAnimation.attack2Hash, false, timeScale);
            Invoke(onRefreshed, cooldown);
            // Cleared on every entry so a press made during the previous step can't chain this
            // step immediately.
            isKeepAttack = false;

            // Gravity is locked only for an airborne start; OnAnimationEnd is where it is
            // released.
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
            // While the skill is unavailable the request is dropped and no state change or
            // animation happens.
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
            // Stopping here ends the lunge from EnterState at the hit frame, so the character
            // doesn't slide through the slash.
            movement.Stop();
        }

        private void CheckForBlendCombo(){
            // With no pending press nothing happens, and the animation runs on to OnAnimationEnd.
            if(isKeepAttack){
                //check for change direction while attack.
                if(inputManager.IsInputLeft && movement.Direction == Direction.RIGHT){
                    movement.SetDirection(Direction.LEFT);
                }else 
                if(inputManager.IsInputRight && movement.Direction == Direction.LEFT){
                    movement.SetDirection(Direction.RIGHT);
                }
                
                // The facing fixed just above is the one the attack3 state sees when it starts.
                stateMachine.ChangeState(CharacterAnimation.attack3);
                return;
            }
        }

        protected override void OnAnimationEnd()
        {
            // The gravity lock from EnterState is released before either exit branch runs, so both
            // branches leave gravity active.
            movement.LockGravity = false;
            // Held input sets facing for the next state. With neither side held, the current
            // facing is kept.
            if(inputManager.IsInputLeft){
                    movement.SetDirection(Direction.LEFT);
                }else 
                if(inputManager.IsInputRight){
                    movement.SetDirection(Direction.RIGHT);
                }
            // Airborne characters continue into the air fall state with its animation; grounded
            // ones return to idle.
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
            // A trigger from the skill named attack1 arms the combo the same way a direct attack
            // press does.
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
            // Main audio always plays, but sub audio needs at least one hit: totalDamageCaused
            // must be above zero.
            if(totalDamageCaused > 0){
                PlaySubAudio();
            }
        }
    }
}
