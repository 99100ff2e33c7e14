/*
 * Mosquito idle state. With an opponent in sight, it faces the target and, when a cast is allowed,
 * chases if the target is out of range or casts if it is in range. Without an opponent, it counts
 * time and switches to the move state after a random 2 to 3 seconds. The timer restarts on each
 * entry, and time spent with an opponent in sight does not advance it.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class MosquitoIdleState : IdleState
    {
        protected float timeState = 0f;
        protected float maxTimeState = 2f;

        public override void UpdateState(float dt)
        {
            if (skillManager.IsOpponentInTheSight)
            {
                // Relies on CurrentTarget being set whenever the opponent is in sight, which
                // EnemySkillManager does by setting both together.
                movement.FaceToTarget(skillManager.CurrentTarget.Components.Transform);
                if (skillManager.IsAvailableToCast())
                {
                    if (!skillManager.IsTargetInAttackRange)
                    {
                        ChangeToChaseState();
                    }
                    else if (skillManager.IsTargetInAttackRange)
                    {
                        skillManager.CastSelectedSkill();
                    }
                }

                // Returning here keeps the wander timer paused for as long as an opponent is
                // visible.
                return;
            }
            else
            {
                timeState += dt;

                if (timeState > maxTimeState)
                {
                    ChangeToMoveState();
                    return;
                }
            }
        }

        public override void EnterState()
        {
            timeState = 0f;
            // Float Random.Range picks a value between 2 and 3. For example, 2.4 means the state
            // moves on once more than 2.4 seconds have passed out of sight.
            maxTimeState = Random.Range(2f, 3f);
            base.EnterState();
        }

        public override void ExitState()
        {

        }

        private void ChangeToMoveState()
        {
            anim.PlayAnimation(CharacterAnimation.move, true);
            stateMachine.ChangeState(StateMachine.move);
        }

        private void ChangeToChaseState()
        {
            // Facing is set before MoveForward so that the first step already heads toward the
            // target.
            movement.FaceToTarget(skillManager.CurrentTarget.Components.Transform);
            anim.PlayAnimation(CharacterAnimation.move, true);
            stateMachine.ChangeState(StateMachine.chase);
            movement.MoveForward();
        }
    }
}
