/*
 * Steers the hero while falling from an air attack: holding left or right ramps horizontal speed,
 * touching a hard wall starts a wall slide, and landing picks move or idle from the held
 * direction. A trampoline clears velocity and launches a forced jump. Jump, attack and stop-move
 * input do nothing in this state.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimatorAirAttackFallState : AirAttackFallState
    {
        /// <summary>
        /// Horizontal speed cap, copied from the walk speed once at init.
        /// </summary>
        private float moveSpeed;
        /// <summary>
        /// Current horizontal speed. It is seeded from the actual velocity on entry and on each new
        /// direction input, so the ramp starts from the real motion.
        /// </summary>
        private float speed;

        public HeroAnimatorAirAttackFallState() : base() { }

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
                return;
            }

            if (inputManager.IsInputLeft)
            {
                // Speed moves 25 units per second toward the cap, but the cap is checked only
                // before the step, so one frame can pass it. For example, cap 5, speed -4.9 and dt
                // 0.02 give -5.4, after which no further change is applied.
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

            // Landing while still moving downward with no direction held plays the fall-idle clip.
            // The later branch goes idle without starting a new clip.
            if (!movement.IsInTheAir && movement.VerticleVelocity < 0)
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
            else if (!movement.IsInTheAir)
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

        public override void EnterState()
        {
            speed = movement.HorizontalVelocity;
        }

        public override void ExitState() { }

        public override void OnInputMoveLeft()
        {
            speed = movement.HorizontalVelocity;
            movement.SetDirection(-1);
        }

        public override void OnInputMoveRight()
        {
            speed = movement.HorizontalVelocity;
            movement.SetDirection(1);
        }

        public override void OnInputJump()
        {
            
        }

        public override void OnInputStopMove()
        {

        }

        public override void OnInputAttack()
        {
            
        }

        public override void ForceByTrampolines(Vector3 position, Vector2 force)
        {
            // A zero horizontal force keeps the current facing.
            if (force.x > 0)
            {
                movement.SetDirection(1, false);
            }
            else if (force.x < 0)
            {
                movement.SetDirection(-1, false);
            }

            // The hero is snapped to the given point and its velocity cleared before the force is
            // added, so the launch does not depend on prior motion.
            componentManager.Transform.position = position;
            movement.Stop();
            movement.MoveWithSpeed(0, 0);
            movement.AddForce(force);
            stateMachine.ChangeState(StateMachine.forceJump);
        }
    }

}
