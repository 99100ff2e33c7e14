/*
 * Idle behaviour for the boss: it either acts on a visible opponent or waits a random 2 to 3
 * seconds before wandering. With an opponent in sight it faces them and, once a skill is
 * available, chases when out of range or casts when in range. If it is out of range against a
 * wall, it keeps waiting. Without an opponent the timer runs, and when it expires the boss
 * switches to the move state.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class Boss2IdleState : IdleState
    {
        protected float timeState;
        protected float maxTimeState = 2f;
        public override void UpdateState(float dt)
        {
            if (skillManager.IsOpponentInTheSight)
            {
                movement.FaceToTarget(skillManager.CurrentTarget.Components.Transform);
                if(skillManager.IsAvailableToCast())
                {
                    if(skillManager.IsTargetInAttackRange == false && movement.IsHitWall==false)
                    {
                        ChangeToChaseState();
                    }
                    else if(skillManager.IsTargetInAttackRange == true)
                    {
                        skillManager.CastSelectedSkill();
                    }
                }
            }
            else
            {
                // The timer advances only while no opponent is seen, and it is reset only in
                // EnterState.
                timeState += dt;
                if (timeState > maxTimeState)
                {
                    ChangeToMoveState();
                }
            }
        }

        public override void EnterState()
        {
            timeState = 0;
            maxTimeState = Random.Range(2f, 3f);
            base.EnterState();
        }

        public override void ExitState()
        {
            
        }

        void ChangeToMoveState()
        {
            // Reverses facing first so the wander starts away from a wall it is touching.
            if(movement.IsHitWall)
            {
                movement.SetDirection(-movement.Direction);
            }

            anim.PlayAnimation(CharacterAnimation.move, true);
            stateMachine.ChangeState(StateMachine.move);
        }

        void ChangeToChaseState()
        {
            movement.FaceToTarget(skillManager.CurrentTarget.Components.Transform);
            anim.PlayAnimation(CharacterAnimation.move, true);
            stateMachine.ChangeState(StateMachine.chase);
            movement.MoveForward();
        }
    }
}
