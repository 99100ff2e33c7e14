using UnityEngine;

namespace SYTENEX.Combat
{
    /// <summary>
    /// Fall after a first jump; the hero can still double-jump, dash, or catch a wall from here.
    /// </summary>
    public class HeroJumpFallState : JumpFallState
    {
        public override void UpdateState(float dt)
        {
            // Wall contact is checked before landing, which starts the slide animation and the
            // slide movement in this frame.
            if (movement.IsHitHardWall)
            {
                anim.PlayAnimation("SlideWall");
                stateMachine.ChangeState("SlideWall");
                movement.SlideOnWall();
            }
            else
            {
                // Landing while still moving downward goes to Move or to Idle with FallIdle.
                if (!movement.IsInTheAir && movement.VerticleVelocity < 0)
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
                        anim.PlayAnimation("FallIdle");
                        stateMachine.ChangeState("Idle");
                        movement.Stop();
                    }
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
                    }
                }
            }
        }

        public override void EnterState()
        {
            anim.PlayAnimation("JumpFall");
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

        /// <summary>
        /// The only way to double-jump from a plain fall, since this state always follows a first
        /// jump.
        /// </summary>
        public override void OnInputJump()
        {
            anim.PlayAnimation("DoubleJump");
            movement.Jump();
            stateMachine.ChangeState("DoubleJump");
        }

        public override void OnInputStopMove()
        {
            //DO NOTHING
        }

        public override void OnInputAttack()
        {
            // Dash needs a held direction; plain attack in the air does nothing here.
            if (inputManager.IsInputLeft || inputManager.IsInputRight)
            {
                stateMachine.ChangeState("Dash");
            }
        }
    }
}
