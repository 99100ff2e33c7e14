/*
 * Ranged skill that, at the animation's main event, takes a projectile from the object pool and
 * launches it from the throw point in the facing direction, copying the character's rotation. The
 * projectile is handed this skill, whose ImpactOnTarget applies the damage.
 */
using SYTENEX.Common.Pooling;
using UnityEngine;
using UnityEngine.Events;

namespace SYTENEX.Combat
{
    public class ShugokiRangeAttack : CharacterSkill
    {
        [SerializeField] protected Transform throwPoint;
        [SerializeField] protected ObjectPoolItem projectileItem;
        [SerializeField] protected float projectileSpeed = 30; // m/s
        [SerializeField] protected float projectileTimeLife = 1.0f; // s

        public ShugokiRangeAttack() : base() { }

        public override void OnTriggerMainEvent()
        {
            // The direction uses only the facing sign with a zero vertical part, so the target's
            // height is not aimed at.
            LaunchProjectTile(new Vector2(movement.Direction, 0));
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

            // If the pool returns nothing, or the pooled object has no Projectile component, an
            // exception is thrown, so a misconfigured pool item fails on the first shot.
            if (projectileInstance != null)
            {
                Projectile projectile = projectileInstance.GetComponent<Projectile>();
                if (projectile != null)
                {
                    projectile.Init(this);
                    projectile.SetRotation(componentManager.Transform.rotation);
                    projectile.Launch(throwPoint.position, direction, projectileSpeed, projectileTimeLife);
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
