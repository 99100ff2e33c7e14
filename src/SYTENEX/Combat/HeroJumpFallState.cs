/*
 * Handles the fall after a first jump. A hard wall switches to slideWall and starts the slide, and
 * landing goes to move or idle from the held direction. In the air, left and right turn the hero,
 * jump starts the double jump, and attack starts a dash when a direction is held. The jump-fall
 * clip plays on entry.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroJumpFallState : JumpFallState
    {
        public override void UpdateState(float dt)
        {
            if (movement.IsHitHardWall)
            {
                anim.PlayAnimation(StateMachine.slideWall);
                stateMachine.ChangeState(StateMachine.slideWall);
                movement.SlideOnWall();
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
                    // Landing with zero or upward velocity and no direction held enters idle
                    // without playing a clip here.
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
                    }
                }
            }
        }

        public override void EnterState()
        {
            anim.PlayAnimation(StateMachine.jumpFall);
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

        /// <summary>
        /// Jump here always leads to doubleJump, whose own jump handler accepts only wall jumps, so
        /// this acts as the second jump.
        /// </summary>
        public override void OnInputJump()
        {
            anim.PlayAnimation(StateMachine.doubleJump);
            movement.Jump();
            stateMachine.ChangeState(StateMachine.doubleJump);
        }

        public override void OnInputStopMove()
        {
            //DO NOTHING
        }

        public override void OnInputAttack()
        {
            // Attack without a held direction is ignored.
            if (inputManager.IsInputLeft || inputManager.IsInputRight)
            {
                stateMachine.ChangeState(StateMachine.dash);
            }
        }
    }
}
