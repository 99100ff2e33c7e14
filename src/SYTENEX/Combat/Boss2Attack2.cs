/*
 * Throws pooled skull spears in a spread. Each timed skill action calls OnTriggerMainEvent, which
 * launches one spear with a horizontal force that depends on the throw count. EnterState resets
 * that count and halts the boss.
 */
using SYTENEX.Common.Pooling;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class Boss2Attack2 : CharacterSkill
    {
        [SerializeField] ObjectPoolItem spearPoolItem;
        [SerializeField] Transform launchPosition;
        [SerializeField] Vector2 forcePerMeter = new Vector2(250 , 50);
        Vector3 targetPos;
        int attackIndex;

        public override void SetUpSkillActions()
        {
            for (int i = 0; i < skillActions.Length; i++)
            {
                // Action times are divided by timeScale, so a frame at 1.0 with timeScale 2 fires
                // at 0.5.
                skillActions[i].SetupAction(skillActions[i].TimeFrame / timeScale, OnTriggerMainEvent);
            }
        }

        public override void EnterState()
        {
            attackIndex = 0;
            base.EnterState();
            movement.MoveWithSpeed(0, 0);
        }

        public override void OnTriggerMainEvent()
        {
            if (brokeAction == false)
            {
                LaunchSpear();
            }
        }

        void LaunchSpear()
        {
            var spear = GetSpear();
            spear.Init(this);
            // With x at 250: throw 0 gives -450 times Direction, throw 1 gives 50, and throw 2
            // gives 550. The vertical force stays 50.
            spear.Launch(launchPosition.position, new Vector2(forcePerMeter.x * 2 *(attackIndex - 1 + 0.1f) * movement.Direction , forcePerMeter.y));
            PlayMainAudio();
            attackIndex++;
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }

        SkullSpear GetSpear()
        {
            return ObjectPooler.Instance.GetPooledObject(spearPoolItem).GetComponent<SkullSpear>();
        }
    }
}
