/*
 * Controls the fall after a wall jump, with air steering and landing. On entry it records facing
 * and horizontal velocity; each frame it switches to sliding when a hard wall is hit, or steers
 * speed toward the walk-speed cap from held input and, on landing, moves to move or idle. Jump
 * input picks a turn-around double jump, another wall jump near a wall, or a normal double jump.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimatorWallJumpFallState : WallJumpFallState
    {
        /// <summary>
        /// Cap on air speed in either direction, copied once from WalkSpeed in InitState, so later
        /// changes to WalkSpeed are not seen here.
        /// </summary>
        float moveSpeed;
        float speed;
        /// <summary>
        /// Facing at entry; OnInputJump compares it with the current facing to detect a turn in
        /// mid-air.
        /// </summary>
        int enterDirection;

        #region METHOD
        public HeroAnimatorWallJumpFallState()
        {
        }

        public override void InitState(IComponentManager componentManager)
        {
            base.InitState(componentManager);
            moveSpeed = movement.WalkSpeed;
        }

        public override void UpdateState(float dt)
        {
            if (movement.IsHitHardWall)
            {
                anim.PlayAnimationHash(CharacterAnimation.slideWallHash);
                stateMachine.ChangeState(StateMachine.slideWall);
                movement.SlideOnWall();
            }
            else
            {
                //movement
                if (inputManager.IsInputLeft)
                {
                    // Speed moves 25 units per second toward -moveSpeed and can pass it by one
                    // step: with moveSpeed 5, speed -4.9 and dt 0.02 it becomes -5.4. Once past
                    // the cap no MoveWithSpeed call is made that frame.
                    if (speed > -moveSpeed)
                    {
                        speed -= dt * 25;
                        movement.MoveWithSpeed(speed, movement.VerticleVelocity);
                    }
                }
                else if (inputManager.IsInputRight)
                {
                    if (speed < moveSpeed)
                    {
                        speed += dt * 25;
                        movement.MoveWithSpeed(speed, movement.VerticleVelocity);
                    }
                }
                else
                {
                    movement.MoveWithSpeed(speed, movement.VerticleVelocity);
                }

                //state machine
                if (movement.IsInTheAir == false && movement.VerticleVelocity < 0)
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
                        anim.PlayAnimationHash(CharacterAnimation.fallIdleHash);
                        stateMachine.ChangeState(StateMachine.idle);
                        movement.Stop();
                    }
                }
                else if(movement.IsInTheAir == false)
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
                    }
                }
            }

        }

        public override void EnterState()
        {
            enterDirection = movement.Direction;
            // speed is seeded from the current horizontal velocity so steering starts from the
            // jump's momentum instead of zero.
            speed = movement.HorizontalVelocity;
        }

        public override void ExitState()
        {
            if (movement.IsInTheAir == false)
            {
                // The landing sound plays only when the state ends on the ground, not when a jump,
                // dash or slide ends it in the air.
                SoundManager.Instance.PlaySfxCharacter(SfxCharacter.Landing);
            }
        }

        public override void OnInputMoveLeft()
        {
            // Only facing changes here; acceleration comes from UpdateState polling held input.
            movement.SetDirection(-1);
        }

        public override void OnInputMoveRight()
        {
            movement.SetDirection(1);
        }

        public override void OnInputJump()
        {
            // A facing that differs from the entry facing means the player turned in the air:
            // motion is stopped and JumpWall launches a double jump.
            if (movement.Direction != enterDirection)
            {
                movement.Stop();
                movement.JumpWall();
                stateMachine.ChangeState(StateMachine.doubleJump);
                anim.PlayAnimationHash(CharacterAnimation.doubleJumpHash);
            }
            else if (movement.DistanceToHardWall() < 0.4f && movement.IsInTheAir)
            {
                // Within 0.4 of a hard wall while airborne, the hero jumps off that wall again and
                // stays in this state, with facing reversed first.
                movement.SetDirection(-movement.Direction, false);
                movement.JumpWall();
                // Air speed takes the wall jump's push, which UpdateState then keeps.
                OnInputStopMove();
                anim.PlayAnimationHash(CharacterAnimation.jumpHash);
            }
            else
            {
                movement.Jump();
                stateMachine.ChangeState(StateMachine.doubleJump);
                anim.PlayAnimationHash(CharacterAnimation.doubleJumpHash);
            }


        }

        public override void OnInputStopMove()
        {
            // Resamples air speed from movement so the next UpdateState continues from the actual
            // velocity.
            speed = movement.HorizontalVelocity;
        }

        public override void OnInputAttack()
        {
            stateMachine.Attack();
        }
        public override void OnInputDash()
        {
            stateMachine.ChangeState(StateMachine.dash);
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

    #endregion
}
