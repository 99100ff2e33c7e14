/*
 * Runs the last sword step. It has no action setup override and no combo check, so nothing here
 * changes to a further attack state. Entry starts the cooldown, plays attack4 and lunges at
 * moveSpeedOnAttack, locking gravity when airborne. OnTriggerMainEvent activates the hit area,
 * plays the air or ground slash effect, shakes and stops the lunge. The animation end unlocks
 * gravity, applies held facing and returns to the air fall or idle state.
 */
using UnityEngine;

namespace SYTENEX.Combat{
    public class HeroSwordAttack4 : CharacterSkill
    {
        /// <summary>
        /// Cleared on entry but never set in this step.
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

        public override void EnterState()
        {
            ResetActionTrigger();
            movement.Stop();
            // The skill stays unready until onRefreshed is invoked cooldown seconds after entry.
            isReady          = false;
            animDuration     = 0;
            Invoke(onRefreshed, cooldown);
            
            isKeepAttack = false;
            anim.PlayAnimationHash(CharacterAnimation.attack4Hash, false, timeScale);
            // Gravity is locked for an airborne start and released at the animation end.
            if(movement.IsInTheAir){
                movement.LockGravity = true;
            }
            // The lunge lasts until OnTriggerMainEvent or ExitState stops it.
            movement.MoveWithSpeed(moveSpeedOnAttack * movement.Direction);
        }

        public override void ExitState()
        {
            base.ExitState();
            movement.Stop();
        }

        public override void BeTriggered(){
            // While unavailable, nothing happens and the current state is kept.
            if(!IsAvailable()){
                return;
            }
            stateMachine.ChangeState(Name());
            anim.PlayAnimationHash(CharacterAnimation.attack4Hash, false, timeScale);
        }

        public override void OnTriggerMainEvent()
        {
            // This enables the hit area. Targets it reaches get this skill's damage through
            // ImpactOnTarget.
            skillImpacter.SetActive(true);
            PlaySlashEffect();
            DoShake();
            // Stopping here ends the entry lunge at the hit.
            movement.Stop();
        }

        protected override void OnAnimationEnd()
        {
            // Releasing gravity first makes the air check below reflect whether the character is
            // really airborne.
            movement.LockGravity = false;
            if(inputManager.IsInputLeft){
                    movement.SetDirection(Direction.LEFT);
                }else 
                if(inputManager.IsInputRight){
                    movement.SetDirection(Direction.RIGHT);
                }
            // Airborne characters fall through airAttackFall, and grounded characters go back to
            // idle.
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
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }

        protected void PlaySlashEffect(){
            
            // The air version of the slash is chosen while airborne, and the ground version
            // otherwise.
            if(movement.IsInTheAir){
                fxAirSlash.Play();
                return;
            }
            fxSlash.Play();
        }

        public override void OnFinishCausingDamage(){
            PlayMainAudio();
            if(totalDamageCaused > 0){
                // Sub audio needs damage above zero.
                PlaySubAudio();
            }
        }

    }
}
