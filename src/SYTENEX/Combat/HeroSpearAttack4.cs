/*
 * Runs the final step of the combo. It has one timed action and no combo check, so nothing here
 * moves to a further attack. On entry it starts the cooldown and plays attack4. A grounded start
 * lunges forward, while an airborne start freezes gravity in place without a lunge. At the action
 * time the hit area is activated with a slash effect and shake. The animation end unlocks gravity
 * and returns to the air fall or idle state.
 */
using UnityEngine;

namespace SYTENEX.Combat{
    public class HeroSpearAttack4 : CharacterSkill
    {
        private bool                            isKeepAttack;
        [SerializeField]
        protected  SkillImpacter                skillImpacter;      
        [SerializeField]
        protected  ParticleSystem               fxSlash;
        [SerializeField]
        protected  ParticleSystem               fxAirSlash;
        [SerializeField]
        private    SpineEffectAnimationEventTrigger spineFxAirSlash;
        [SerializeField]
        private    Damage                       damageOnGround;
        [SerializeField]
        private    float                        moveSpeedOnAttack = 5f ;

        public override void OnStart()
        {
            base.OnStart();
            skillImpacter.DefineSkill(this);
            // SetParent(null) moves the effect to the scene root, so later movement or flipping of
            // the character doesn't drag it along.
            spineFxAirSlash.SetParent(null);
            // The ground damage then reports this skill as its source.
            damageOnGround.SetDamageSource(this);
        }

        public override void SetUpSkillActions()
        {
            // Only one action is set up, the hit at TimeFrame / timeScale; with no second action
            // this step can't chain onward.
            skillActions[0].SetupAction(skillActions[0].TimeFrame / timeScale, OnTriggerMainEvent);
        }

        public override void EnterState()
        {
            ResetActionTrigger();
            movement.Stop();
            isReady          = false;
            animDuration     = 0;
            // The cooldown counts from entry, and onRefreshed ends it after cooldown seconds.
            Invoke(onRefreshed, cooldown);
            isKeepAttack = false;
            anim.PlayAnimationHash(CharacterAnimation.attack4Hash, false, timeScale);

            // An airborne start only locks gravity and gets no forward lunge, while a grounded
            // start lunges instead.
            if(movement.IsInTheAir){
                movement.LockGravity = true;
            }else{
                movement.MoveWithSpeed(moveSpeedOnAttack * movement.Direction);
            }
        }

        public override void ExitState()
        {
            base.ExitState();
            movement.Stop();
        }

        public override void BeTriggered(){
            if(!IsAvailable()){
                return;
            }
            stateMachine.ChangeState(Name());
            anim.PlayAnimationHash(CharacterAnimation.attack4Hash, false, timeScale);
        }

        public override void OnTriggerMainEvent()
        {
            // This opens the hit area. Its hits reach ImpactOnTarget, which applies this skill's
            // damage.
            skillImpacter.SetActive(true);
            PlaySlashEffect();
            DoShake();
            movement.Stop();
        }

        protected override void OnAnimationEnd()
        {
            // Unlocking gravity here undoes the lock taken for an airborne start.
            movement.LockGravity = false;
            if(inputManager.IsInputLeft){
                    movement.SetDirection(Direction.LEFT);
                }else 
                if(inputManager.IsInputRight){
                    movement.SetDirection(Direction.RIGHT);
                }
            // Airborne characters go to the air fall state and grounded characters to idle, each
            // with a matching animation.
            if(movement.IsInTheAir){
                anim.PlayAnimationHash(CharacterAnimation.doubleJumpFallHash, false);
                stateMachine.ChangeState(StateMachine.airAttackFall);
                return;
            }
            
            anim.PlayAnimationHash(CharacterAnimation.idleHash, false);
            stateMachine.ChangeState(StateMachine.idle);
        }

        /// <summary>
        /// Triggers from other skills are ignored during this step.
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
            // The extra hit sound needs at least one point of damage dealt.
            if(totalDamageCaused > 0){
                PlaySubAudio();
            }
        }

    }
}
