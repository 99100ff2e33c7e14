/*
 * Keeps an enemy in place while it watches for a target, then hands off to chase, to a cast, or,
 * after a random pause of two to three seconds, to the move state. The pause timer runs only while
 * no target is seen, and every EnterState resets it with a fresh limit.
 */
using SYTENEX;
using UnityEngine;
using SYTENEX.Combat.Events;

namespace SYTENEX.Combat
{
    public class EnemyIdleState : IdleState
    {
        protected float timeState = 0f;
        protected float maxTimeState = 3f;

        public EnemyIdleState() : base() { }

        public override void UpdateState(float dt)
        {
            if (skillManager.IsOpponentInTheSight)
            {
                movement.FaceToTarget(skillManager.CurrentTarget.Components.Transform);
                if (skillManager.IsAvailableToCast())
                {
                    // The enemy chases only when the target is outside horizontal reach and the
                    // path ahead has no hole or wall. Otherwise it casts if the target is in
                    // attack range, and does nothing if it is not.
                    if (!skillManager.IsTargetInHorizontalAttackRange &&
                        !movement.IsStandByHole &&
                        !movement.IsHitWall)
                    {
                        ChangeToChaseState();
                    }
                    else if (skillManager.IsTargetInAttackRange)
                    {
                        skillManager.CastSelectedSkill();
                    }
                }
               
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

                // Once the hit clip's time comes within 0.1 of its length, the idle loop is
                // started again.
                if (anim.AnimTime(CharacterAnimation.hit) > anim.AnimTimeLength(CharacterAnimation.hit) - 0.1f)
                {
                    anim.PlayAnimation(CharacterAnimation.idle, true);
                }
            }
            
        }

        public override void EnterState()
        {
            timeState = 0f;
            maxTimeState = Random.Range(2.0f, 3.0f);
            base.EnterState();
        }

        public override void ExitState() { }

        private void ChangeToMoveState()
        {
            anim.PlayAnimation(CharacterAnimation.walk, true);
            stateMachine.ChangeState(StateMachine.move);
            // When blocked, the enemy reverses direction instead of walking on into the wall or
            // hole.
            if (movement.IsHitWall || movement.IsStandByHole)
            {
                movement.SetDirection(-movement.Direction, true);
            }
            else
            {
                movement.MoveForward();
            }

        }

        private void ChangeToChaseState()
        {
            movement.FaceToTarget(skillManager.CurrentTarget.Components.Transform);
            anim.PlayAnimation(CharacterAnimation.walk, true);
            stateMachine.ChangeState(StateMachine.chase);
            movement.MoveForward();
        }
    }
}
