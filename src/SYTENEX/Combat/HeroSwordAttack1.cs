/*
 * Runs the first step of the sword combo. It lunges toward the nearest enemy rather than at a
 * fixed speed. On entry a ray cast along the facing looks for an enemy. If one is found, the speed
 * is set so the character covers the gap down to horizontalRange by the hit frame. If none is
 * found, it uses moveSpeedOnAttack. The first timed action activates the hit area and stops
 * movement. The second switches to attack2 if a further press came in, and otherwise
 * OnAnimationEnd returns to idle or the air fall state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace SYTENEX.Combat{
    public class HeroSwordAttack1 : CharacterSkill
    {
        /// <summary>
        /// Set by OnInputAttack or an attack1 trigger and cleared on entry; CheckForBlendCombo
        /// reads it to decide whether to chain.
        /// </summary>
        private bool                        isKeepAttack;
        [SerializeField]
        protected  SkillImpacter            skillImpacter;
        [SerializeField]
        protected  ParticleSystem           fxSlash;
        [SerializeField]
        protected  ParticleSystem           fxAirSlash;
        [SerializeField]
        protected  Transform                rayEnemyDetectPos;
        [SerializeField]
        protected LayerMask                 enemyLayer;

        [SerializeField]
        private    float                    moveSpeedOnAttack = 5f ;
        [SerializeField]
        protected  float                    rayLength = 2f;

        public override void OnStart()
        {
            base.OnStart();
            skillImpacter.DefineSkill(this);
        }

        public override void SetUpSkillActions()
        {
            // The first action's scaled time also sets the lunge duration in
            // DetectEnemeyToMakeMove, so the approach ends on the hit frame.
            skillActions[0].SetupAction(skillActions[0].TimeFrame / timeScale, OnTriggerMainEvent);
            skillActions[1].SetupAction(skillActions[1].TimeFrame / timeScale, CheckForBlendCombo);
        }

        public override void EnterState()
        {
            ResetActionTrigger();
            isReady          = false;
            animDuration     = 0;
            // The cooldown runs from entry; onRefreshed is scheduled cooldown seconds ahead.
            Invoke(onRefreshed, cooldown);
            isKeepAttack     = false;

            anim.PlayAnimationHash(CharacterAnimation.attack1Hash, false, timeScale);
            
            if(movement.IsInTheAir){
                movement.LockGravity = true;
            }

            // Stop and a zero speed clear any earlier motion. If an enemy is already within
            // horizontalRange, the detection step leaves the character standing.
            movement.Stop();
            movement.MoveWithSpeed(0);
            DetectEnemeyToMakeMove();
            
        }

        public override void ExitState()
        {
            base.ExitState();
            movement.Stop();
        }

        public override void OnInputAttack(){
            isKeepAttack = true;
        }
        
        /// <summary>
        /// Only the state change happens here; the attack1 animation is started by EnterState.
        /// </summary>
        public override void BeTriggered(){
            if(!IsAvailable()){
                return;
            }
            stateMachine.ChangeState(Name());
        }

        public override void OnTriggerMainEvent()
        {
            skillImpacter.SetActive(true);
            PlaySlashEffect();
            DoShake();
            movement.Stop();
        }

        private void CheckForBlendCombo(){
            if(isKeepAttack){
                //check for change direction while attack.
                if(inputManager.IsInputLeft && movement.Direction == Direction.RIGHT){
                    movement.SetDirection(Direction.LEFT);
                }else 
                if(inputManager.IsInputRight && movement.Direction == Direction.LEFT){
                    movement.SetDirection(Direction.RIGHT);
                }

                // This switches to the attack2 state. That state's EnterState reads the facing set
                // just above.
                stateMachine.ChangeState(CharacterAnimation.attack2);
                return;
            }
        }

           protected override void OnAnimationEnd()
        {
            movement.LockGravity = false;
            // Held input decides the facing for the following idle or fall state.
            if(inputManager.IsInputLeft){
                    movement.SetDirection(Direction.LEFT);
                }else 
                if(inputManager.IsInputRight){
                    movement.SetDirection(Direction.RIGHT);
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
            // A trigger from the skill named attack1 arms the combo just like an attack press
            // does.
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

        protected void DetectEnemeyToMakeMove(){
            // The direction vector is (movement.Direction, 0), so the ray points along the facing.
            // Only colliders on enemyLayer within rayLength count.
            RaycastHit2D hit = Physics2D.Raycast(rayEnemyDetectPos.position, new Vector2(movement.Direction, 0), rayLength, enemyLayer);
            if(hit){
                float dist = hit.distance;
                // An enemy closer than horizontalRange already counts as in reach, so the speed
                // stays at the zero set in EnterState.
                if(dist > horizontalRange){
                    float distToMove = dist - horizontalRange;
                    // Speed is the remaining gap divided by the time to the hit frame. For
                    // example, a 1.8 distance with horizontalRange 0.8 leaves 1.0, and a TimeFrame
                    // of 0.3 at timeScale 1 gives a speed of about 3.33.
                    float spd = distToMove / (skillActions[0].TimeFrame / timeScale);
                    movement.MoveWithSpeed(spd * movement.Direction);
                }
                // Any hit skips the fixed-speed fallback, whether or not it moved the character.
                return;
            }
            // With no enemy in range, the lunge uses the fixed speed along the facing.
            movement.MoveWithSpeed(moveSpeedOnAttack * movement.Direction);
        }

        public override void OnFinishCausingDamage(){
            PlayMainAudio();
            if(totalDamageCaused > 0){
                // Sub audio is only added when the slash actually dealt damage.
                PlaySubAudio();
            }
        }
        
    }
}
