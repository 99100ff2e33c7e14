/*
 * Sniper skill that alternates between aiming and firing. While aiming, it faces the target,
 * raycasts toward the target's center against blocking layers, and fires as soon as the skill is
 * ready. Firing plays the animation, runs the timed skill actions and then returns to aiming.
 * Losing sight ends the cast and drops to idle, and regaining sight delays the next shot. The aim
 * bone follows the latest hit point every frame.
 */
using SYTENEX.Common.Pooling;
using UnityEngine;
using UnityEngine.Events;

namespace SYTENEX.Combat
{
    public class SniperAttack : CharacterSkill
    {
        [SerializeField] protected Transform startPoint;
        [SerializeField] protected LineRenderer lineCast;

        /// <summary>
        /// True in the aiming phase, false while a shot's animation plays.
        /// </summary>
        private bool isLookingAtTarget = false;

        private Vector3 lookDirection;
        /// <summary>
        /// Last point a raycast struck; it steers the aim bone and the shot direction.
        /// </summary>
        private Vector3 hitPoint;

        [SerializeField] protected ObjectPoolItem projectileItem;
        [SerializeField] private Transform targetBone;

        /// <summary>
        /// Tracks whether the target was seen on the previous frame, so the half-cooldown delay
        /// starts only when sight is regained.
        /// </summary>
        private bool isOpponentInTheSight;

        [SerializeField] private float lerpSpeed = 1f;
        [SerializeField] private LayerMask whatIsBlock = new LayerMask();

        [SerializeField] protected float projectileSpeed = 30; // m/s
        [SerializeField] protected float projectileTimeLife = 1.0f; // s

        public override string Name()
        {
            return "Attack";
        }

        public override void UpdateState(float dt)
        {
            if (!skillManager.IsOpponentInTheSight)
            {
                isOpponentInTheSight = false;
                stateMachine.OnFinishCastingSkill();
                anim.PlayAnimation(CharacterAnimation.idle, true);
                
                return;
            }

            if (!isOpponentInTheSight)
            {
                isOpponentInTheSight = true;
                isReady = false;
                // For example, with a cooldown of 2, isReady is cleared here and onRefreshed is
                // scheduled 1 second later; IsAvailable reports only isReady.
                Invoke(onRefreshed, cooldown / 2);
            }

            if (isLookingAtTarget)
            {
                LookAtTarget();
                if (IsAvailable())
                {
                    Fire();
                }
            }
            #region Fire Process
            else
            {
                // While firing, the ray runs from the start point toward the previous hit point
                // for up to 100 units, so the aim point follows whatever now blocks that line.
                RaycastHit2D hit = Physics2D.Raycast(startPoint.position,
                                                    hitPoint - startPoint.position,
                                                    100,
                                                    whatIsBlock);

                if (hit)
                {
                    hitPoint = hit.point;
                }

                animDuration += dt;
                // Each action fires once, when elapsed time passes its frame divided by timeScale.
                // For example, TimeFrame 0.4 at timeScale 2 triggers after 0.2 seconds, and an
                // animLength of 1 ends the shot after 0.5.
                for (int i = 0; i < skillActions.Length; i++)
                {
                    if (skillActions[i].IsTriggered == false &&
                        animDuration > skillActions[i].TimeFrame / timeScale)
                    {
                        skillActions[i].TriggerAction();
                    }
                }

                if (animDuration > animLength / timeScale)
                {
                    OnAnimationEnd();
                    return;
                }
            }
            #endregion

            // Scope at human body
            targetBone.position = hitPoint;
        }

        protected override void OnAnimationEnd()
        {
            isLookingAtTarget = true;
            anim.PlayAnimation(CharacterAnimation.idle, true);
        }

        public override void OnTriggerMainEvent()
        {
            LaunchProjectTile(
                    (hitPoint - startPoint.position).normalized);
        }

        /// <summary>
        /// Enters this skill's state by name, and starts aiming only if the target is visible at
        /// that moment.
        /// </summary>
        public override void BeTriggered()
        {
            stateMachine.ChangeState(Name());
            if (skillManager.IsOpponentInTheSight)
            {
                isLookingAtTarget = true;
            }
        }

        public override void EnterState()
        {
        
        }

        public override bool IsAvailable()
        {
            return isReady;
        }

        private void LookAtTarget()
        {
            if (skillManager.CurrentTarget != null)
            {
                movement.FaceToTarget(skillManager.CurrentTarget.Components.Transform);
                Vector3 target = skillManager.CurrentTarget.Components.CenterPosition;
                Vector3 direction = target - startPoint.position;
                // The aim ray reaches only horizontalRange; if it hits nothing, hitPoint keeps its
                // last value.
                RaycastHit2D hit = Physics2D.Raycast(startPoint.position,
                                                    direction,
                                                    horizontalRange,
                                                    whatIsBlock);
            
                if (hit)
                {
                    hitPoint = hit.point;
                }
            }
        }

        /// <summary>
        /// Clearing the aiming flag and zeroing animDuration hands control to the firing branch of
        /// UpdateState; the cooldown is rescheduled from this moment.
        /// </summary>
        private void Fire()
        {
            ResetActionTrigger();
            isLookingAtTarget = false;

            anim.PlayAnimation(this.name, false, timeScale);
            animDuration = 0;

            isReady = false;
            Invoke(onRefreshed, cooldown);
            PlayMainAudio();
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            if (target != null)
            {
                target.GetDamaged(damage);
            }
        }

        private void LaunchProjectTile(Vector2 direction)
        {
            var projectileInstance = ObjectPooler.Instance.GetPooledObject(projectileItem);

            if (projectileInstance != null)
            {
                Projectile projectile = projectileInstance.GetComponent<Projectile>();
                if (projectile != null)
                {
                    projectile.Init(this);
                    projectile.Launch(startPoint.position, direction, projectileSpeed, projectileTimeLife);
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
    }
}
