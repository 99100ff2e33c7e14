using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroDoubleJumpState : DoubleJumpState
    {
        public override void UpdateState(float dt)
        {
            if (movement.IsHitHardWall)
            {
                stateMachine.ChangeState("SlideWall");
            }
            else
            {
                // The change to the fall state happens only once vertical velocity turns negative
                // while airborne.
                if (movement.IsInTheAir && movement.VerticleVelocity < 0)
                {
                    anim.PlayAnimation("DoubleJumpFall");
                    stateMachine.ChangeState("DoubleJumpFall");
                }
                else if (!movement.IsInTheAir)
                {
                    if (inputManager.IsInputRight)
                    {
                        anim.PlayAnimation("Move");
                        stateMachine.ChangeState("Move");
                        movement.SetDirection(1);
                    }
                    else if (inputManager.IsInputLeft)
                    {
                        anim.PlayAnimation("Move");
                        stateMachine.ChangeState("Move");
                        movement.SetDirection(-1);
                    }
                    else
                    {
                        stateMachine.ChangeState("Idle");
                        movement.Stop();
                        anim.PlayAnimation("Idle");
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
            movement.SetDirection(-1, true);
        }

        public override void OnInputMoveRight()
        {
            movement.SetDirection(1, true);
        }

        public override void OnInputJump()
        {

            // A jump within 0.4 units of a wall while airborne becomes a wall jump that flips the
            // facing. Otherwise there is no third jump, and the input does nothing.
            if (movement.DistanceToHardWall() < 0.4f && movement.IsInTheAir)
            {
                // The flip happens before JumpWall, so the jump pushes away from the wall.
                movement.SetDirection(-movement.Direction, false);
                movement.JumpWall();
                anim.PlayAnimation("Jump");
                stateMachine.ChangeState("Jump");
                return;
            }
        }

        public override void OnInputStopMove()
        {
            //DO NOTHING
        }

        public override void OnInputAttack()
        {
            if (inputManager.IsInputLeft || inputManager.IsInputRight)
            {
                stateMachine.ChangeState("Dash");
            }
        }
    }
}
