/*
 * A mage attack that captures the current target's components on entering the state. At the main
 * event it launches a pooled homing MageProjectile from launchPos at that target and plays the
 * main audio. When no target was captured, the main event does nothing.
 */
using UnityEngine;
using SYTENEX.Common.Pooling;

namespace SYTENEX.Combat
{
    public class MageBaseAttack : CharacterSkill
    {
        [SerializeField]
        private ObjectPoolItem bulletPoolItem;

        [SerializeField]
        private Transform launchPos;

        private IComponentManager target;

        private MageProjectile GetProjectile()
        {
            // The pooled object must carry a MageProjectile, because the lookup result is used
            // directly.
            return ObjectPooler.Instance.GetPooledObject(bulletPoolItem).GetComponent<MageProjectile>();
        }

        public override void EnterState()
        {
            base.EnterState();
            // Captured once, so the projectile homes on the target seen at entry even if the skill
            // manager switches targets.
            target = componentManager.SkillManager.CurrentTarget.Components;
        }


        public override void OnTriggerMainEvent()
        {
            if(target == null)
            {
                return;
            }

            MageProjectile projectile = GetProjectile();
            projectile.DefineSkill(this);
            projectile.Launch(target, launchPos.position);
            PlayMainAudio();
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }
    }
}
