/*
 * Throws a spear in an arc toward the target position captured when the skill starts, or toward a
 * point one horizontal range ahead when there is no target. The horizontal force grows with
 * distance, with a minimum of three units.
 */
using SYTENEX.Common.Pooling;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class SkullSpearAttack : CharacterSkill
    {
        [SerializeField] private ObjectPoolItem spearPoolItem;
        [SerializeField] private Transform launchPosition;
        private Vector3 targetPos;
        [SerializeField] private Vector2 forcePerMeter = new Vector2(250, 50);

        public SkullSpearAttack() : base() { }

        public override void EnterState()
        {
            base.EnterState();
            if (componentManager.SkillManager.CurrentTarget != null)
            {
                targetPos = componentManager.SkillManager.CurrentTarget.Components.CenterPosition;
            }
            else
            {
                targetPos = componentManager.Transform.position + Vector3.right * movement.Direction * HorizontalRange;
            }
        }

        public override void OnTriggerMainEvent()
        {
            if (!brokeAction)
            {
                LaunchSpear();
            }
        }

        private void LaunchSpear()
        {
            var spear = GetSpear();
            spear.Init(this);

            float deltaX = targetPos.x - componentManager.CenterPosition.x;
            // Keeps the sign but raises small gaps to 3: 1.2 becomes 3, -5 stays -5, and 0 becomes
            // 3 because Mathf.Sign(0) is 1. With the default force per meter, -5 gives a force of
            // (-1250, 50).
            deltaX = Mathf.Sign(deltaX) * Mathf.Max(3.0f, Mathf.Abs(deltaX));

            spear.Launch(launchPosition.position, new Vector2(forcePerMeter.x * deltaX, forcePerMeter.y));
            PlayMainAudio();
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }

        private SkullSpear GetSpear()
        {
            return ObjectPooler.Instance.GetPooledObject(spearPoolItem).GetComponent<SkullSpear>();
        }
    }
}
