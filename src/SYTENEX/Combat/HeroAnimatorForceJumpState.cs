/*
 * Trampoline launch state. EnterState plays the jump-fall animation, and horizontal motion is left
 * to the applied force, since move, stop and attack inputs do nothing. Updates watch for a hard
 * wall, which leads to wall sliding, and for landing while moving downward, which leads to move or
 * idle. Jump input replaces the launch with a normal jump, moving at ChaseSpeed in the held
 * direction or straight up.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimatorForceJumpState : ForceJumpState
    {
        public HeroAnimatorForceJumpState()
        {
        }


        public override void UpdateState(float dt)
        {
            // A hard wall takes priority. Returning skips the landing check in this update.
            if(movement.IsHitHardWall){
                anim.PlayAnimationHash(CharacterAnimation.slideWallHash,false);
                stateMachine.ChangeState(StateMachine.slideWall);
                movement.SlideOnWall();
                return;
            }
            // Landing counts only with negative vertical velocity. Grounded with zero or upward
            // velocity, for example at the moment of launch, the state is kept.
            if (!movement.IsInTheAir)
            {
                if (movement.VerticleVelocity < 0)
                {
                    if (inputManager.IsInputRight)
                    {
                        anim.PlayAnimationHash(CharacterAnimation.moveHash, false);
                        stateMachine.ChangeState(StateMachine.move);
                        movement.SetDirection(1, true);
                    }
                    else if (inputManager.IsInputLeft)
                    {
                        anim.PlayAnimationHash(CharacterAnimation.moveHash, false);
                        stateMachine.ChangeState(StateMachine.move);
                        movement.SetDirection(-1, true);
                    }
                    else
                    {
                        anim.PlayAnimationHash(CharacterAnimation.fallIdleHash, false);
                        stateMachine.ChangeState(StateMachine.idle);
                        movement.Stop();
                    }
                }
            }
        }


        public override void EnterState()
        {
            anim.PlayAnimationHash(CharacterAnimation.jumpFallHash, false);
        }

        public override void ExitState()
        {
        }

        public override void OnInputMoveLeft()
        {
        }


        public override void OnInputMoveRight()
        {
        }


        public override void OnInputJump()
        {
            // Motion is cleared first, then horizontal speed is set from held input, then Jump
            // adds the vertical part. Example: left held gives facing -1 and speed -ChaseSpeed.
            movement.Stop();
            anim.PlayAnimationHash(CharacterAnimation.jumpHash, false);
            if (inputManager.IsInputLeft)
            {
                movement.SetDirection(-1, false);
                movement.MoveWithSpeed(-movement.ChaseSpeed, 0);
            }
            else if (inputManager.IsInputRight)
            {
                movement.SetDirection(1, false);
                movement.MoveWithSpeed(movement.ChaseSpeed, 0);
            }
            else
            {
                movement.MoveWithSpeed(0, 0);
            }
            movement.Jump();
            stateMachine.ChangeState(StateMachine.jump);
        }


        public override void OnInputStopMove()
        {
        }


        public override void OnInputAttack()
        {
        }

        public override void OnHitClimbBlock()
        {
            stateMachine.ChangeState(StateMachine.climb);
        }


        /// <summary>
        /// Facing follows the sign of force.x and zero keeps it. The hero snaps to the given
        /// position and its motion is cleared before the new force is added.
        /// </summary>
        public override void ForceByTrampolines(Vector3 position,Vector2 force)
        {
            if (force.x > 0) movement.SetDirection(1, false);
            else if (force.x < 0)
            {
                movement.SetDirection(-1, false);
            }
            componentManager.Transform.position = position;
            movement.Stop();
            movement.MoveWithSpeed(0,0);
            movement.AddForce(force);
            stateMachine.ChangeState(StateMachine.forceJump);
        }
    }
}
