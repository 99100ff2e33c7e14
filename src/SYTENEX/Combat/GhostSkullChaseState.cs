using UnityEngine;

namespace SYTENEX.Combat
{
    public class GhostSkullChaseState : ChaseState
    {
        public override void UpdateState(float dt)
        {
            // Touching a wall also ends the chase.
            if (!skillManager.IsOpponentInTheSight || movement.IsHitWall)
            {
                ChangeToIdleState();
                return;
            }

            if (skillManager.CurrentTarget != null)
            {
                movement.FaceToTarget(skillManager.CurrentTarget.Components.Transform);
                Vector3 move = skillManager.CurrentTarget.Components.CenterPosition;
                // Chasing keeps the skull at its own height and only closes horizontal distance.
                move.y = componentManager.Transform.position.y;
                movement.MoveToward(move);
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
            anim.PlayAnimation("Idle");
            stateMachine.ChangeState("Idle");
            movement.Stop();
        }
    }
}
