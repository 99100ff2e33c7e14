/*
 * Governs the rise of a double jump. A hard wall sends the hero to slideWall, downward velocity in
 * the air switches to doubleJumpFall, and touching ground picks move or idle from the held
 * direction. A further jump is accepted only as a wall jump close to a hard wall, and attack
 * becomes a dash while a direction is held.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroDoubleJumpState : DoubleJumpState
    {
        public override void UpdateState(float dt)
        {
            if (movement.IsHitHardWall)
            {
                stateMachine.ChangeState(StateMachine.slideWall);
            }
            else
            {
                // In the air with zero or upward velocity nothing changes; any grounded case is
                // handled in the branch below.
                if (movement.IsInTheAir && movement.VerticleVelocity < 0)
                {
                    anim.PlayAnimation(StateMachine.doubleJumpFall);
                    stateMachine.ChangeState(StateMachine.doubleJumpFall);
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
                        // Here the state changes before the idle clip plays, the reverse of the
                        // order used in the move branches.
                        stateMachine.ChangeState(StateMachine.idle);
                        movement.Stop();
                        anim.PlayAnimation(StateMachine.idle);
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

            // A wall jump needs the hero in the air and less than 0.4 from a hard wall. It flips
            // the facing, jumps off the wall and returns to the jump state, from which another
            // jump press is accepted again. Any farther away, the press is dropped.
            if (movement.DistanceToHardWall() < 0.4f && movement.IsInTheAir)
            {
                // The facing is reversed before JumpWall is called, so JumpWall sees the new
                // direction.
                movement.SetDirection(-movement.Direction, false);
                movement.JumpWall();
                anim.PlayAnimation(StateMachine.jump);
                stateMachine.ChangeState(StateMachine.jump);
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
                stateMachine.ChangeState(StateMachine.dash);
            }
        }
    }
}
