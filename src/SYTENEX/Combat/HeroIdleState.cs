/*
 * Keeps the hero idle. When airborne and descending, the hero drops into jumpFall. Landing, stop
 * and hit clips are allowed to finish by switching to the idle clip near their end, and after 5
 * seconds of plain idle the state moves to relax. Direction, jump and attack input leave idle at
 * once.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroIdleState : IdleState
    {
        private float idleElapse;
        /// <summary>
        /// Seconds of idle before relax; the counter is reset on each entry.
        /// </summary>
        private float timeToRelax = 5f;

        public override void UpdateState(float dt)
        {
            if (movement.IsInTheAir && movement.VerticleVelocity < 0)
            {
                stateMachine.ChangeState(StateMachine.jumpFall);
                anim.PlayAnimation(StateMachine.doubleJumpFall);
			}
			else if (anim.AnimTime(CharacterAnimation.fallIdle) > anim.AnimTimeLength(CharacterAnimation.fallIdle) - 0.1f){
				anim.PlayAnimation(StateMachine.idle);
			}
			else if (anim.AnimTime(CharacterAnimation.moveIdle) > anim.AnimTimeLength(CharacterAnimation.moveIdle) - 0.1f){
				anim.PlayAnimation(StateMachine.idle);
			}
			else if (anim.AnimTime(CharacterAnimation.hit) > anim.AnimTimeLength(CharacterAnimation.hit) - 0.1f)
			{
				anim.PlayAnimation(StateMachine.idle);
			}
			else
			{
				// Example: at 60 frames per second dt is about 0.0167, so relax comes after
				// roughly 300 frames.
				idleElapse += dt;
				if (idleElapse > timeToRelax)
				{
					stateMachine.ChangeState(StateMachine.relax);
				}
			}
        }

        public override void EnterState()
        {
            idleElapse = 0;
            // A direction already held on entry goes straight to move. Otherwise one update runs
            // at once with this frame's deltaTime, so the fall and clip checks are not delayed by
            // a frame.
            if (inputManager.IsInputLeft)
            {
                OnInputMoveLeft();
            }
            else if (inputManager.IsInputRight)
            {
                OnInputMoveRight();
            }
            else
            {
                UpdateState(Time.deltaTime);
            }
        }

        public override void ExitState()
        {
            //DO NOTHING
        }

        public override void OnInputMoveLeft()
        {
            anim.PlayAnimation(StateMachine.move);
            stateMachine.ChangeState(StateMachine.move);
            movement.SetDirection(Direction.LEFT, true);
        }

        public override void OnInputMoveRight()
        {
            anim.PlayAnimation(StateMachine.move);
            stateMachine.ChangeState(StateMachine.move);
            movement.SetDirection(Direction.RIGHT, true);
        }

        public override void OnInputJump()
        {
            anim.PlayAnimation(StateMachine.jump);
            stateMachine.ChangeState(StateMachine.jump);
            movement.Jump();
        }

        public override void OnInputStopMove()
        {
            //DO NOTHING
        }

        public override void OnInputAttack()
        {
            // Attack is handed to the state machine instead of changing state here.
            stateMachine.Attack();
        }
    }
}
