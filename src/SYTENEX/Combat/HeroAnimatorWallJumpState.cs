/*
 * Covers the rising part of a wall jump. UpdateState hands over to the wall-jump fall once the
 * hero descends in the air, or to move or idle on landing, and waits while the hero still rises.
 * Horizontal and stop input events are ignored, so facing set by the jump holds during the rise.
 * Jump input picks a reversing double jump, a repeated wall jump near a wall, or a plain double
 * jump.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimatorWallJumpState : WallJumpState
    {
        public HeroAnimatorWallJumpState()
        {
        }
        public override void UpdateState(float dt)
        {
            if (movement.IsInTheAir && movement.VerticleVelocity < 0)
            {
  
                anim.PlayAnimationHash(CharacterAnimation.jumpFallHash);
                // The state changes before facing is set from input, so the fall state records the
                // jump's facing as its entry facing and a held opposite direction then counts as a
                // mid-air turn there.
                stateMachine.ChangeState(StateMachine.wallJumpFall);
                if (inputManager.IsInputRight)
                {
                    movement.SetDirection(1);
                }
                else if (inputManager.IsInputLeft)
                {
                    movement.SetDirection(-1);
                }

            }
            else if (movement.IsInTheAir == false && movement.VerticleVelocity <= 0)
            {
                if (inputManager.IsInputRight)
                {
                    anim.PlayAnimationHash(CharacterAnimation.moveHash);
                    stateMachine.ChangeState(StateMachine.move);
                    movement.SetDirection(1);
                }
                else if (inputManager.IsInputLeft)
                {
                    anim.PlayAnimationHash(CharacterAnimation.moveHash);
                    stateMachine.ChangeState(StateMachine.move);
                    movement.SetDirection(-1);
                }
                else
                {
                    stateMachine.ChangeState(StateMachine.idle);
                    movement.Stop();
                    anim.PlayAnimationHash(CharacterAnimation.idleHash);
                }
            }
        }

        public override void EnterState()
        {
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
            // && binds tighter than ||, so this reads as facing right while holding left, or
            // facing left while holding right.
            if (movement.Direction == 1 && inputManager.IsInputLeft || movement.Direction == -1 && inputManager.IsInputRight)
            {
                movement.SetDirection(-movement.Direction, false);
                movement.JumpWall();
                stateMachine.ChangeState(StateMachine.doubleJump);
                anim.PlayAnimationHash(CharacterAnimation.doubleJumpHash);
            }
            else if (movement.DistanceToHardWall() < 0.4f && movement.IsInTheAir)
            {
                // Within 0.4 of a hard wall while airborne, facing is reversed and JumpWall is
                // repeated without leaving this state.
                OnInputStopMove();
                movement.SetDirection(-movement.Direction, false);
                movement.JumpWall();
                anim.PlayAnimationHash(CharacterAnimation.jumpHash);
            }
            else
            {
                // Any other jump is a normal jump into the double-jump state.
                movement.Jump();
                stateMachine.ChangeState(StateMachine.doubleJump);
                anim.PlayAnimationHash(CharacterAnimation.doubleJumpHash);
            }    
        }

        public override void OnInputAttack()
        {
            stateMachine.Attack();
        }

        public override void OnInputDash()
        {
            stateMachine.ChangeState(StateMachine.dash);
        }

        public override void OnInputStopMove()
        {
        }

        public override void OnHitClimbBlock()
        {
            stateMachine.ChangeState(StateMachine.climb);
        }

        public override void ForceByTrampolines(Vector3 position, Vector2 force)
        {
            if (force.x > 0)
            {
                movement.SetDirection(1, false);
            }
            else if (force.x < 0)
            {
                movement.SetDirection(-1, false);
            }

            componentManager.Transform.position = position;
            movement.Stop();
            movement.MoveWithSpeed(0, 0);
            movement.AddForce(force);
            stateMachine.ChangeState(StateMachine.forceJump);
        }
    }

}//End SYTENEX.Combat
