/*
 * Chase state for the ghost skull. Each update returns to idle when the opponent leaves sight or
 * the skull hits a wall. Otherwise the skull faces the target and moves toward it at its own
 * height, and casts the selected skill once the target is in attack range. Entering selects a
 * skill and switches to the chase speed.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class GhostSkullChaseState : ChaseState
    {
        public override void UpdateState(float dt)
        {
            if (!skillManager.IsOpponentInTheSight || movement.IsHitWall)
            {
                ChangeToIdleState();
                return;
            }

            if (skillManager.CurrentTarget != null)
            {
                movement.FaceToTarget(skillManager.CurrentTarget.Components.Transform);
                Vector3 chasePoint = skillManager.CurrentTarget.Components.CenterPosition;
                // Keeping y at the skull's height makes the chase horizontal. For example, a skull
                // at y 5 and a target centre at (10, 1) give a chase point of (10, 5).
                chasePoint.y = componentManager.Transform.position.y;
                movement.MoveToward(chasePoint);
            }

            if (skillManager.IsTargetInAttackRange)
            {
                skillManager.CastSelectedSkill();
                return;
            }
        }

        public override void EnterState()
        {
            skillManager.SelectSkillToCast();
            movement.ChangeSpeed("ChaseSpeed");
        }

        public override void ExitState()
        {

        }

        protected virtual void ChangeToIdleState()
        {
            anim.PlayAnimation(CharacterAnimation.idle);
            stateMachine.ChangeState(StateMachine.idle);
            movement.Stop();
        }
    }
}
