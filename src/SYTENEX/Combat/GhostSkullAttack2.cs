/*
 * A ranged skill that wires every authored skill action to the main event, so one cast fires one
 * projectile per action, at half the configured damage. EnterState stops movement and aims at the
 * target's centre, or at the caster's own ground position when there is no target. Each action
 * re-aims at the target's current centre, if one exists, and launches a pooled projectile from
 * startPoint. While the state runs, the caster keeps facing the target.
 */
using SYTENEX.Common.Pooling;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class GhostSkullAttack2 : CharacterSkill
    {

        [SerializeField]
        protected ObjectPoolItem projectileItem;

        [SerializeField]
        protected float projectileSpeed = 30f;

        [SerializeField]
        protected float projectileTimeLife = 1f;

        [SerializeField]
        protected Transform startPoint;

        Vector3 hitPoint;

        public override void OnStart()
        {
            base.OnStart();
            // Halves the damage value in place, for example from 40 to 20. Each further call to
            // OnStart would halve it again.
            damage.value *= .5f;
        }

        public override void SetUpSkillActions()
        {
            for (int i = 0; i < skillActions.Length; i++)
            {
                // Each action time is divided by timeScale. For example, actions at 0.3, 0.6 and
                // 0.9 with a timeScale of 1.5 fire at 0.2, 0.4 and 0.6.
                skillActions[i].SetupAction(skillActions[i].TimeFrame / timeScale, OnTriggerMainEvent);
            }
        }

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
                // Without a target, the shot heads from startPoint toward the caster's own ground
                // position.
                hitPoint = movement.PositionOnGround();
            }
        }

        public override void OnTriggerMainEvent()
        {
            if(skillManager.CurrentTarget != null)
            {
                hitPoint = skillManager.CurrentTarget.Components.CenterPosition;
            }
            // The aim point is kept between actions, so a target lost mid-cast leaves later shots
            // aimed where the last one went.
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

            // An empty pool or a pooled object without a Projectile throws instead of firing.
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
