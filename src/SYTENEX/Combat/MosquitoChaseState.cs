/*
 * Mosquito chase state. When the opponent leaves sight, it goes to idle with movement stopped.
 * Otherwise each update faces the target and moves toward its centre on both axes, then casts the
 * selected skill once the target is in attack range. With no current target, the update ends
 * before the range check.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class MosquitoChaseState : ChaseState
    {
        public override void UpdateState(float dt)
        {
            if (!skillManager.IsOpponentInTheSight)
            {
                ChangeToIdleState();
                return;
            }

            if (skillManager.CurrentTarget != null)
            {
                movement.FaceToTarget(skillManager.CurrentTarget.Components.Transform);
                // Unlike the ghost skull's chase, the height is not clamped, so the mosquito flies
                // at the target's centre.
                movement.MoveToward(skillManager.CurrentTarget.Components.CenterPosition);
            }
            else
                return;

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
            // Stops with a zero-speed move rather than movement.Stop().
            movement.MoveWithSpeed(0, 0);
        }
    }
}
