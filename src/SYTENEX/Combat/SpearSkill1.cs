/*
 * Runs a spinning area skill that repeats hits on a timer while the character steers. BeTriggered
 * enters the state, plays the skill animation, shows a tornado effect and calls OnTriggerMainEvent
 * immediately and then every 0.2 seconds. Each tick resets the damage tally and reopens the hit
 * area. While the state lasts, movement runs at the casting speed, two audio loops fade in and a
 * shield is on; UpdateState keeps the detached tornado on the character. ExitState restores walk
 * speed, cancels the repeating hits, hides the tornado, fades the loops out and turns the shield
 * off.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

using SYTENEX.Gameplay.View;

namespace SYTENEX.Combat{
    public class SpearSkill1 : CharacterSkill
    {
        [SerializeField]
        protected  SkillImpacter            skillImpacter;

        [SerializeField]
        protected  Transform                fxTornado;
        
        [SerializeField]
        protected  AudioPlayer              audioLoop1;
        [SerializeField]
        protected  AudioPlayer              audioLoop2;
        /// <summary>
        /// Not used by the code below; the loops are faded through DoTweenVolume on the players
        /// instead.
        /// </summary>
        protected  Tweener                  volumeTweener;
        /// <summary>
        /// Volumes read from the players in OnStart, used as the fade-in target and the fade-out
        /// start.
        /// </summary>
        protected  float                    maxVolume1;
        protected  float                    maxVolume2;

        /// <summary>
        /// Taken from the input manager in OnStart; it gets the spear skill icon and shows the
        /// cooldown on each entry.
        /// </summary>
        private ControlButton               skillControlBtn;

        [SerializeField]
        protected float                     moveSpeedOnCasting = 2f;

        public override void OnStart()
        {
            base.OnStart();

            skillImpacter.DefineSkill(this);

            // Detaching the tornado stops it from inheriting the character's rotation or flip;
            // UpdateState moves it by position only.
            fxTornado.SetParent(null);
            // The maximums are captured once, before any fade runs. After a fade-out the players'
            // Volume would read as 0.
            maxVolume1 = audioLoop1.Volume;
            maxVolume2 = audioLoop2.Volume;
            
            skillControlBtn = componentManager.InputManager.SkillControlBtn;
            Sprite skillIcon = ScriptableObjectData.WeaponCollection.GetWeaponTypeConfig(WeaponType.Spear).WeaponSkillIcon;
            skillControlBtn.SetIcon(skillIcon);
        }

        public override void EnterState()
        { 
            base.EnterState();
            
            // Held input is applied on entry so the skill starts moving in the held direction.
            if(inputManager.IsInputLeft){
                OnInputMoveLeft();
            }else 
            if(inputManager.IsInputRight){
                OnInputMoveRight();
            }
            // The skill keeps moving at this slower casting speed until ExitState restores the
            // speed named "WalkSpeed".
            movement.ChangeSpeed(moveSpeedOnCasting);
            audioLoop1.Play();
            audioLoop2.Play();
            // Volume is set to 0 right after Play so the loops start silent and then fade up to
            // the captured maximums.
            audioLoop1.Volume = 0;
            audioLoop2.Volume = 0;
            audioLoop1.DoTweenVolume(0f,maxVolume1,1);
            audioLoop2.DoTweenVolume(0f,maxVolume2,1);
            
            
            skillControlBtn.DoCooldown(cooldown);

            // The shield stays on for the whole state, and ExitState turns it off.
            componentManager.StatManager.EnableShield(true);
        }

        public override void ExitState()
        {
            base.ExitState();

            movement.ChangeSpeed("WalkSpeed");
            movement.Stop();
            fxTornado.gameObject.SetActive(false);
            // This stops the repeating hit ticks started by InvokeRepeating in BeTriggered;
            // without it they would keep firing after the state ends.
            CancelInvoke("OnTriggerMainEvent");
            audioLoop1.DoTweenVolume(maxVolume1, 0f,2);
            audioLoop2.DoTweenVolume(maxVolume2, 0f,2);

            componentManager.StatManager.EnableShield(false);
        }

        public override void UpdateState(float dt){
            base.UpdateState(dt);
            // The tornado is repositioned every update because it was detached. The Vector3.back
            // offset places it at z − 1 relative to the character.
            fxTornado.position = componentManager.Transform.position + Vector3.back;
        }
        public override void BeTriggered(){
            if(!IsAvailable()){
                return;
            }
            stateMachine.ChangeState(Name());
            anim.PlayAnimationHash(CharacterAnimation.skill1Hash, false, timeScale);
            // Hits fire at 0, 0.2, 0.4 … seconds until ExitState cancels them, so a 1.5 second
            // state gets 8 ticks.
            InvokeRepeating("OnTriggerMainEvent", 0f, 0.2f);
            fxTornado.gameObject.SetActive(true);
        }

        public override void OnTriggerMainEvent()
        {
            // Resetting the tally on each tick means OnFinishCausingDamage only reacts to hits
            // from the current tick.
            totalDamageCaused = 0;
            skillImpacter.SetActive(true);
            DoShake();
        }

        protected override void OnAnimationEnd()
        {
            // Releases the gravity lock and applies held facing before choosing between the air
            // fall and idle states.
            movement.LockGravity = false;
            if(inputManager.IsInputLeft){
                movement.SetDirection(-1);
            }else 
            if(inputManager.IsInputRight){
                movement.SetDirection(1);
            }
            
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

        public override void OnFinishCausingDamage(){
            // Unlike the attacks, there is no main audio here; the sub sound plays only for ticks
            // that dealt damage.
            if(totalDamageCaused > 0){
                PlaySubAudio();
            }
        }

        /// <summary>
        /// Steering is allowed during the skill: move input changes direction, and OnInputStopMove
        /// halts movement.
        /// </summary>
        public override void OnInputMoveLeft(){
            movement.SetDirection(-1);
        }
        
        public override void OnInputMoveRight(){
            movement.SetDirection(1);
        }

        public override void OnInputStopMove(){
            movement.Stop();
        }

        /// <summary>
        /// Empty overrides mean hits, jump and dash input get no response from this skill while it
        /// runs.
        /// </summary>
        public override void OnHit(int priority){}
        public override void OnInputJump(){}
        public override void OnInputDash(){}
        public override void UpdateSkillStat(){
            base.UpdateSkillStat();
            // Each tick deals half the value computed by the base class, so 40 becomes 20 per
            // tick.
            damage.value *= 0.5f;
        }
    }
}
