/*
 * Governs the rise of the first jump. Descending in the air leads to jumpFall, and landing while
 * descending leads to move or idle. A second jump press becomes a wall jump when the hero is
 * airborne within 0.4 of a hard wall, and a double jump otherwise. Attack with a direction held
 * becomes a dash.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroJumpState : JumpState
    {
        public override void UpdateState(float dt)
        {
            if (movement.IsInTheAir && movement.VerticleVelocity < 0)
            {
                anim.PlayAnimation(StateMachine.jumpFall);
                stateMachine.ChangeState(StateMachine.jumpFall);
            }
            else if (!movement.IsInTheAir && movement.VerticleVelocity < 0)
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
                    stateMachine.ChangeState(StateMachine.idle);
                    movement.Stop();
                    anim.PlayAnimation(StateMachine.idle);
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
            // Wall jump: the facing flips, the hero jumps off the wall and the jump clip restarts,
            // but the state stays jump. Another press can therefore still double jump or wall jump
            // again.
            if (movement.DistanceToHardWall() < 0.4f && movement.IsInTheAir)
            {
                OnInputStopMove();
                movement.SetDirection(-movement.Direction, false);
                movement.JumpWall();
                anim.PlayAnimation(StateMachine.jump);
                return;
            }

            // Not near a wall: this is the normal second jump into doubleJump.
            movement.Jump();
            stateMachine.ChangeState(StateMachine.doubleJump);
            anim.PlayAnimation(StateMachine.doubleJump);
        }

        public override void OnInputAttack()
        {
            if (inputManager.IsInputLeft || inputManager.IsInputRight)
            {
                stateMachine.ChangeState(StateMachine.dash);
            }
        }

        public override void OnInputStopMove()
        {
            //DO NOTHING
        }
    }
}
