/*
 * A ranged skill that fires one pooled projectile from startPoint toward an aim point. EnterState
 * stops movement and aims at the target's centre, or at the next destination the movement supplies
 * when there is no target. While the state runs, the caster keeps facing the target. The main
 * event re-aims at the target's current centre before launching. An empty pool or a missing
 * Projectile component raises an exception instead of firing.
 */
using SYTENEX.Common.Pooling;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class GhostSkullAttack1 : CharacterSkill
    {
        [SerializeField]
        protected ObjectPoolItem projectileItem;

        [SerializeField]
        protected float projectileSpeed = 30f;

        [SerializeField]
        protected float projectileTimeLife = 1f;

        [SerializeField]
        protected Transform startPoint;

        /// <summary>
        /// Aim point kept from EnterState, so the shot still has a direction if the target is gone
        /// by the main event.
        /// </summary>
        Vector3 hitPoint;

        public override void EnterState()
        {
            base.EnterState();
            movement.MoveWithSpeed(0, 0);
            if (skillManager.CurrentTarget != null)
            {
                hitPoint = skillManager.CurrentTarget.Components.CenterPosition;
            }
            else
            {
                // With a GhostSkullMovement this advances its waypoint index, so each targetless
                // cast aims at the next waypoint.
                hitPoint = movement.GetDestinationMove();
            }
        }

        public override void OnTriggerMainEvent()
        {
            if (skillManager.CurrentTarget != null)
            {
                hitPoint = skillManager.CurrentTarget.Components.CenterPosition;
            }
            // The direction is the raw offset to the aim point. Passing it as a Vector2 drops z.
            LaunchProjectTile(hitPoint - startPoint.position);
        }

        public override void UpdateState(float dt)
        {
            base.UpdateState(dt);

            if (skillManager.CurrentTarget != null)
            {
                movement.FaceToTarget(skillManager.CurrentTarget.Components.Transform);
            }
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }

        private void LaunchProjectTile(Vector2 direction)
        {
            GameObject projectileInstance = ObjectPooler.Instance.GetPooledObject(projectileItem);

            // Throws rather than silently skipping the shot when the pool returns nothing or the
            // object has no Projectile.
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
