/*
 * Handles the fall after a double jump. Each frame a hard wall sends the hero to slideWall, and
 * landing leads to move or idle depending on the held direction. In the air, left and right turn
 * the hero, attack starts a dash only while a direction is held, and jump is ignored.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroDoubleJumpFallState : DoubleJumpFallState
    {
        public override void UpdateState(float dt)
        {
			// Unlike the dash and jump falls, this wall branch only changes state: it plays no
			// slide clip and does not call SlideOnWall.
			if (movement.IsHitHardWall)
			{
				stateMachine.ChangeState(StateMachine.slideWall);
			}
			else
			{
				// Landing while moving downward: with no direction held, the fall-idle clip plays
				// before the switch to idle.
				if (!movement.IsInTheAir && movement.VerticleVelocity < 0)
				{
					if (inputManager.IsInputRight)
					{
						anim.PlayAnimation(StateMachine.move);
						stateMachine.ChangeState(StateMachine.move);
						movement.SetDirection(Direction.RIGHT);
					}
					else if (inputManager.IsInputLeft)
					{
						anim.PlayAnimation(StateMachine.move);
						stateMachine.ChangeState(StateMachine.move);
						movement.SetDirection(Direction.LEFT);
					}
					else
					{
						anim.PlayAnimation(CharacterAnimation.fallIdle);
						stateMachine.ChangeState(StateMachine.idle);
						movement.Stop();
					}
				}
				else if (!movement.IsInTheAir)
				{
					if (inputManager.IsInputRight)
					{
						anim.PlayAnimation(StateMachine.move);
						stateMachine.ChangeState(StateMachine.move);
						movement.SetDirection(Direction.RIGHT);
					}
					else if (inputManager.IsInputLeft)
					{
						anim.PlayAnimation(StateMachine.move);
						stateMachine.ChangeState(StateMachine.move);
						movement.SetDirection(Direction.LEFT);
					}
					else
					{
						// Grounded with no downward velocity and no direction: idle is entered
						// without any clip being played here.
						stateMachine.ChangeState(StateMachine.idle);
						movement.Stop();
					}
				}
			}
        }

        public override void EnterState()
        {
            //DO NOTHING
        }

        public override void ExitState()
        {
            //DO NOTHING
        }

        public override void OnInputMoveLeft()
        {
            movement.SetDirection(Direction.LEFT, true);
        }

        public override void OnInputMoveRight()
        {
            movement.SetDirection(Direction.RIGHT, true);
        }

        public override void OnInputJump()
        {
            //DO NOTHING
        }

        public override void OnInputStopMove()
        {
        }

        public override void OnInputAttack()
        {
            // Attack with no direction held does nothing in this state.
            if (inputManager.IsInputLeft || inputManager.IsInputRight)
            {
                stateMachine.ChangeState(StateMachine.dash);
            }
        }
    }

}
