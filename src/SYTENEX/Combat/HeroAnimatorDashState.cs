/*
 * Timed dash. EnterState starts the dash on the movement component, records the facing as the dash
 * direction, and turns on the ghost-shadow and dash effects. UpdateState keeps velocity at 28 for
 * the first half of DashDuration, then lowers it by 100 per second and calls OnFinishDash once it
 * drops below zero. OnFinishDash goes to dash-fall in the air. On the ground it goes to jump, move
 * or idle, based on held input and whether jump was pressed during the dash. Move, stop and attack
 * inputs are ignored until then.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimatorDashState : DashState
    {
        /// <summary>
        /// Deceleration in units per second, applied each second during the second half of the
        /// dash. Starting from 28, velocity drops below zero after about 0.28 s.
        /// </summary>
        private float smoothLess = 100;
        private float timeToSlowDown = 0.3f;
        private float dashVelocity;
        private float velocity;
        /// <summary>
        /// Read once in InitState from movement.DashDuration.
        /// </summary>
        private float dashDuration;
        /// <summary>
        /// Recorded on entry, so pressing a direction during the dash does not change its course.
        /// </summary>
        private int dashDirection;
        private IEffectController effectController;
        /// <summary>
        /// Set when jump is pressed during the dash and cleared on each entry. OnFinishDash reads
        /// it only on the ground, to chain a jump.
        /// </summary>
        private bool hitJumpOnDash;

        public HeroAnimatorDashState()
        {
        }

        public override void InitState(IComponentManager componentManager)
        {
            base.InitState(componentManager);
            effectController = componentManager.EffectController;
            dashDuration = movement.DashDuration;
            dashVelocity = 28;
        }

        public override void UpdateState(float dt)
        {
            dashElapse += dt;
            // Example: with DashDuration 0.2, velocity stays 28 for 0.1 s and then reaches zero
            // about 0.28 s later, so the dash lasts roughly 0.38 s.
            if (dashElapse > dashDuration/2) velocity -= smoothLess * dt;
            // On the frame velocity turns negative it is not applied and the dash ends instead.
            // The vertical speed passed is always 0, so the dash moves level.
            if (velocity < 0) OnFinishDash();
            else movement.MoveWithSpeed(velocity * dashDirection,0);
        }

        public override void EnterState()
        {
            dashElapse = 0;
            velocity = dashVelocity;
            movement.Dash();
            dashDirection = movement.Direction;
            
            anim.PlayAnimationHash(CharacterAnimation.dashHash, false);
            effectController.EnableGhostShadow(true);
            effectController.ShowFxDash();
            hitJumpOnDash = false;
        }

        public override void ExitState()
        {
            // Releases the gravity lock and hides the ghost shadow that EnterState turned on. This
            // runs whichever state comes next.
            movement.LockGravity = false;
            effectController.EnableGhostShadow(false);
        }

        public override void OnInputMoveLeft()
        {
        }


        public override void OnInputMoveRight()
        {
        }


        public override void OnInputJump()
        {
           hitJumpOnDash=true;
        }


        public override void OnInputStopMove()
        {
        }


        public override void OnInputAttack()
        {
        }

        public override void OnFinishDash()
        {
             // In the air the stored jump press is not used. Facing follows held input, or the
             // dash direction if nothing is held.
             if (movement.IsInTheAir)
            {
                stateMachine.ChangeState(StateMachine.dashFall);
                anim.PlayAnimationHash(CharacterAnimation.doubleJumpFallHash, false);
                if (inputManager.IsInputLeft) movement.SetDirection(-1, true);
                else if (inputManager.IsInputRight) movement.SetDirection(1, true);
                else movement.SetDirection(dashDirection,true);
            }
            else if (inputManager.IsInputLeft)
            {
                // A held direction plus a stored jump press gives a jump without changing facing.
                // Without the jump press the hero faces that way and moves.
                if (hitJumpOnDash)
                {
                    anim.PlayAnimationHash(CharacterAnimation.jumpHash, false);
                    stateMachine.ChangeState(StateMachine.jump);
                    movement.Jump();
                }
                else
                {
                    movement.SetDirection(-1, true);
                    stateMachine.ChangeState(StateMachine.move);
                    anim.PlayAnimationHash(CharacterAnimation.moveHash, false);
                }
            }
            else if (inputManager.IsInputRight)
            {
                if (hitJumpOnDash)
                {
                    anim.PlayAnimationHash(CharacterAnimation.jumpHash, false);
                    stateMachine.ChangeState(StateMachine.jump);
                    movement.Jump();
                }
                else
                {
                    movement.SetDirection(1, true);
                    stateMachine.ChangeState(StateMachine.move);
                    anim.PlayAnimationHash(CharacterAnimation.moveHash, false);
                }
            }
            else if (hitJumpOnDash)
            {
                anim.PlayAnimationHash(CharacterAnimation.jumpHash, false);
                stateMachine.ChangeState(StateMachine.jump);
                movement.Jump();
            }
            else
            {
                // With no input and no jump press, the hero is stopped and plays the dash-to-idle
                // animation.
                movement.Stop();
                stateMachine.ChangeState(StateMachine.idle);
                anim.PlayAnimationHash(CharacterAnimation.dashIdleHash, false);
            }
            
        }

        public override void OnHitClimbBlock()
        {
            stateMachine.ChangeState(StateMachine.climb);
        }


        /// <summary>
        /// Same trampoline response as the other states: face along force.x, snap position, clear
        /// motion, add the force, then enter forceJump.
        /// </summary>
        public override void ForceByTrampolines(Vector3 position,Vector2 force)
        {
            if (force.x > 0) movement.SetDirection(1, false);
            else if (force.x < 0) movement.SetDirection(-1, false);
            componentManager.Transform.position = position;
            movement.Stop();
            movement.MoveWithSpeed(0,0);
            movement.AddForce(force);
            stateMachine.ChangeState(StateMachine.forceJump);
        }
    }
}
