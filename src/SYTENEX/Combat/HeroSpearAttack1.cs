/*
 * First spear thrust of a combo. Entering plays the attack clip, halts the hero, locks gravity
 * when airborne, and casts a ray ahead: a hit farther than horizontalRange sets a lunge speed that
 * closes the gap by the first timed action, and no hit sets a fixed lunge speed. The first action
 * enables the impacter, places and plays the spear effect, shakes and stops movement; the second
 * hands off to attack2 if attack input or an attack1 skill trigger arrived. When the animation
 * ends, gravity is released, held input turns the hero, and the state becomes air-attack fall or
 * idle.
 */
using SYTENEX.Common.Pooling;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroSpearAttack1 : CharacterSkill
    {
        private bool isKeepAttack;
        [SerializeField] protected SkillImpacter skillImpacter;
        [SerializeField] protected Transform rayEnemyDetectPos;
        [SerializeField] private float moveSpeedOnAttack = 5;
        [SerializeField] protected float rayLength = 2;
        [SerializeField] protected LayerMask enemyLayer;

        [SerializeField] protected SpineEffectAnimationEventTrigger fxSpear1;
        [SerializeField] protected Vector3 groundFxSpearPos;
        [SerializeField] protected Vector3 airFxSpearPos;
        
        public override void OnStart()
        {
            base.OnStart();
            skillImpacter.DefineSkill(this);
            
            // The spear effect is set up once here and only replayed on each hit.
            fxSpear1.Init(false);
        }

        public override void SetUpSkillActions()
        {
            skillActions[0].SetupAction(skillActions[0].TimeFrame / timeScale, OnTriggerMainEvent);
            skillActions[1].SetupAction(skillActions[1].TimeFrame / timeScale, CheckForBlendCombo);
        }

        public override void EnterState()
        {
            // The base entry is not called; readiness, animation timer and cooldown scheduling are
            // done inline, followed by the spear clip and the lunge setup.
            ResetActionTrigger();
            isReady = false;
            animDuration = 0;
            Invoke(onRefreshed, cooldown);
            isKeepAttack = false;
            
            anim.PlayAnimationHash(CharacterAnimation.attack1Hash, false, timeScale);
            movement.Stop();
            // Halting and zeroing speed before the ray cast means a lunge speed is set only by
            // DetectEnemeyToMakeMove.
            movement.MoveWithSpeed(0, 0);
            if (movement.IsInTheAir)
            {
                // Keeps an airborne hero from falling during the thrust; OnAnimationEnd releases
                // it.
                movement.LockGravity = true;
            }
            DetectEnemeyToMakeMove();
        }

        public override void ExitState()
        {
            base.ExitState();
            movement.Stop();
        }

        public override void OnInputAttack()
        {
            isKeepAttack = true;
        }

        public override void BeTriggered()
        {
            if (!IsAvailable()) return;
            stateMachine.ChangeState(Name());
        }

        public override void OnTriggerMainEvent()
        {
            skillImpacter.SetActive(true);
            PlaySlashEffect();
            DoShake();
            // The lunge ends when the hit lands, so the hero stops at the target.
            movement.Stop();
        }

        private void CheckForBlendCombo()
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
        }

        protected override void OnAnimationEnd()
        {
            // Released for both outcomes so an airborne thrust starts falling afterwards.
            movement.LockGravity = false;

            if (inputManager.IsInputLeft)
            {
                movement.SetDirection(Direction.LEFT, true);
            }
            else if (inputManager.IsInputRight)
            {
                movement.SetDirection(Direction.RIGHT, true);
            }

            if (movement.IsInTheAir)
            {
                anim.PlayAnimationHash(CharacterAnimation.doubleJumpFallHash);
                
                stateMachine.ChangeState(StateMachine.airAttackFall);
            }
            else
            {
                anim.PlayAnimationHash(CharacterAnimation.idleHash);
                stateMachine.ChangeState(StateMachine.idle);
            }
        }
        
        public override void OnTriggerSkill(ISkill skill)
        {
            if (string.Equals(skill.Name(), CharacterAnimation.attack1))
            {
                isKeepAttack = true;
            }
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }

        protected void PlaySlashEffect()
        {
            fxSpear1.PlayDefinedDefaultAnimation(true, false);

            // The effect offset depends on airborne state, and its z is set from facing: -0.3 when
            // facing right, 0.3 otherwise.
            Vector3 fxSpearPos = movement.IsInTheAir ? airFxSpearPos : groundFxSpearPos;
            fxSpearPos.z = movement.Direction == Direction.RIGHT ? -0.3f : 0.3f;
            fxSpear1.transform.localPosition = fxSpearPos;
        }

        protected void DetectEnemeyToMakeMove()
        {
            RaycastHit2D hit = Physics2D.Raycast(rayEnemyDetectPos.position,
                                                new Vector2(movement.Direction, 0),
                                                rayLength,
                                                enemyLayer);

            if (hit)
            {
                float distance = hit.distance;

                // No lunge if the enemy is already within horizontalRange. Example: hit at 1.5,
                // horizontalRange 0.5, frame 0.25 s, timeScale 1 gives a 1.0 gap and speed 4, so
                // the hero covers the gap just as the hit fires.
                if (distance > horizontalRange)
                {
                    float distanceGap = distance - horizontalRange;
                    float speed = distanceGap / (skillActions[0].TimeFrame / timeScale);
                    movement.MoveWithSpeed(speed * movement.Direction, 0);
                }
            }
            else
            {
                // With nothing detected the hero lunges forward at moveSpeedOnAttack in the facing
                // direction.
                movement.MoveWithSpeed(moveSpeedOnAttack * movement.Direction, 0);
            }
        }

        public override void OnFinishCausingDamage()
        {
            PlayMainAudio();
            // The main sound always plays; the secondary one only when this swing dealt damage.
            if (totalDamageCaused > 0)
            {
                PlaySubAudio();
            }
        }
    }
}
