/*
 * Fires pooled dart projectiles from an ammo meter that refills over time. OnStart finds the game
 * controller's charger view, fills the meter to maxDarts and shows it; Update then refills the
 * meter at chargeSpeed per second, clamped to maxDarts, and redraws the view every frame.
 * BeTriggered checks readiness and ammo, plays the launch animation, schedules the cooldown
 * refresh, launches one dart and spends one unit. When the animation ends, or direction input
 * arrives, the hero goes on to falling, moving or idle depending on airborne state and held input.
 */
using SYTENEX.Common.Pooling;
using SYTENEX.Gameplay;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroLaunchAttack : CharacterSkill
    {
        [SerializeField] protected float          projectileSpeed = 30;
        /// <summary>
        /// Meter capacity; the meter refills continuously, so it holds fractional values between
        /// whole darts.
        /// </summary>
        [SerializeField] protected float          maxDarts      = 3;
        /// <summary>
        /// Meter units regained per second in Update.
        /// </summary>
        [SerializeField] protected float          chargeSpeed   = 2f;
        /// <summary>
        /// Lifetime passed to each dart's Launch call.
        /// </summary>
        [SerializeField] protected float          dartsTimeLife = 1f;
        [SerializeField] protected Transform      launchPos;
        [SerializeField] protected ObjectPoolItem projectileItem;
        [SerializeField] protected Transform      upperTransform;
        /// <summary>
        /// Current ammo, clamped to 0..maxDarts by Update; each launch spends one unit.
        /// </summary>
        protected float              currentVolume;

        protected DartsChargerView dartsChargerView;

        public override void OnStart()
        {
            base.OnStart();
            dartsChargerView = GameplayManager.Instance.GameController.DartsChargerView;
            // Update reads the view every frame, so without it the component is disabled, which
            // stops Unity from calling Update, and the meter is left empty.
            if (dartsChargerView == null)
            {
                enabled = false;
                Debug.LogError("Cannot Find DartsChargerView");
                currentVolume = 0;
            }
            else
            {
                currentVolume = maxDarts;
                dartsChargerView.ShowDartsView(currentVolume);
            }
        }

        private void SetMixLaunchAnimation()
        {
            anim.SetAnimationLayer(CharacterAnimation.launch, 1);
            anim.AddMixingTransform(CharacterAnimation.launch, upperTransform);
        }

        protected void Update()
        {
            // Example: chargeSpeed 2 at 60 frames per second adds about 0.033 per frame, so an
            // empty meter of 3 refills in 1.5 seconds.
            currentVolume += chargeSpeed * Time.deltaTime;
            currentVolume =  Mathf.Clamp(currentVolume, 0, maxDarts);
            dartsChargerView.ShowDartsView(currentVolume);
        }

        public override bool IsAvailable()
        {
            return isReady && IsEnoughDarts();
        }

        protected bool IsEnoughDarts()
        {
            // Strictly greater than one: with exactly 1.0 left the skill is unavailable, and a
            // launch from above 1 leaves the meter above zero.
            return currentVolume > 1;
        }

        public override void BeTriggered()
        {
            if (!IsAvailable()) return;

            // The animation and cooldown start first, then the dart is spawned and one unit is
            // deducted.
            EnterState();
            LaunchProjectTile();
            currentVolume--;
        }

        /// <summary>
        /// Clears pending action triggers, marks the skill not ready and restarts the animation
        /// timer before playing the launch clip at timeScale. The method named by onRefreshed is
        /// then scheduled with Unity's Invoke after cooldown seconds.
        /// </summary>
        public override void EnterState()
        {
            ResetActionTrigger();
            isReady = false;
            animDuration = 0;
            anim.PlayAnimationHash(CharacterAnimation.launchHash, false, timeScale);
            Invoke(onRefreshed, cooldown);
        }

        public override void OnTriggerMainEvent()
        {
            LaunchProjectTile();
        }

        /// <summary>
        /// In the air, a held direction turns the hero and the fall state begins. On the ground, a
        /// held direction starts the move state, replaying the move clip only if it is not already
        /// playing so it does not restart. With no input the hero goes idle.
        /// </summary>
        protected override void OnAnimationEnd()
        {
            if (movement.IsInTheAir)
            {
                if (inputManager.IsInputLeft)
                {
                    movement.SetDirection(Direction.LEFT, true);
                }
                else if (inputManager.IsInputRight)
                {
                    movement.SetDirection(Direction.RIGHT, true);
                }

                anim.PlayAnimationHash(CharacterAnimation.fallIdleHash);
                stateMachine.ChangeState(StateMachine.jumpFall);
            }
            else if (inputManager.IsInputLeft)
            {
                movement.SetDirection(Direction.LEFT, true);
                if (anim.PlayingHashAnim != CharacterAnimation.moveHash)
                {
                    anim.PlayAnimationHash(CharacterAnimation.moveHash);
                }

                stateMachine.ChangeState(StateMachine.move);
            }
            else if (inputManager.IsInputRight)
            {
                movement.SetDirection(Direction.RIGHT, true);
                if (anim.PlayingHashAnim != CharacterAnimation.moveHash)
                {
                    anim.PlayAnimationHash(CharacterAnimation.moveHash);
                }

                stateMachine.ChangeState(StateMachine.move);
            }
            else
            {
                anim.PlayAnimationHash(CharacterAnimation.idleHash);
                stateMachine.ChangeState(StateMachine.idle);
            }
        }

        public override void OnInputStopMove()
        {
            anim.PlayAnimationHash(CharacterAnimation.idleHash);
            movement.Stop();
        }

        public override void OnTriggerSkill(ISkill skill)
        {
        }

        /// <summary>
        /// Direction input during the launch ends it early through the same exit logic used at the
        /// end of the animation.
        /// </summary>
        public override void OnInputMoveLeft()
        {
            OnAnimationEnd();
        }

        public override void OnInputMoveRight()
        {
            OnAnimationEnd();
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }

        /// <summary>
        /// Takes a dart from the shared pool, binds it to this skill, and sends it horizontally
        /// from launchPos with movement.Direction as the x component. An empty pool result or a
        /// pooled object with no Projectile component throws instead of skipping the shot.
        /// </summary>
        private void LaunchProjectTile()
        {
            GameObject dartObject = ObjectPooler.Instance.GetPooledObject(projectileItem);
            if (dartObject != null)
            {
                Projectile dart = dartObject.GetComponent<Projectile>();
                if (dart != null)
                {
                    dart.Init(this);
                    dart.Launch(launchPos.position, new Vector2(movement.Direction, 0), projectileSpeed, dartsTimeLife);
                    PlayMainAudio();
                }
                else
                {
                    throw new MissingComponentException();
                }
            }
            else
            {
                throw new MissingReferenceException();
            }
        }

        public override void UpdateSkillStat()
        {
            base.UpdateSkillStat();
            // Applied after the base update, so damage ends at 85% of the base result; for example
            // 100 becomes 85.
            this.damage.value *= 0.85f;
        }
    }
}
