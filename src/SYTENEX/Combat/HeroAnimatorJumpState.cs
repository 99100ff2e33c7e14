/*
 * Rising part of a first jump. EnterState releases the gravity lock and takes the current
 * horizontal velocity as the stored speed. Held input ramps that speed toward plus or minus
 * WalkSpeed. Moving downward in the air passes to jumpFall, and landing while moving downward
 * picks move or idle. Jump input performs a wall jump when touching a hard wall in the air,
 * otherwise a double jump.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimatorJumpState : JumpState
    {
        /// <summary>
        /// Steering limit copied from WalkSpeed in InitState.
        /// </summary>
        private float moveSpeed;
        /// <summary>
        /// Steering speed. It is set on entry and on each move input.
        /// </summary>
        private float speed;

        public HeroAnimatorJumpState()
        {
        }

        public override void InitState(IComponentManager componentManager)
        {
            base.InitState(componentManager);
            moveSpeed=movement.WalkSpeed;
        }

        public override void UpdateState(float dt)
        {
            // Ramp of 25 units per second. It only runs while a direction is held; with none held,
            // no horizontal speed is set here.
            if (inputManager.IsInputLeft)
            {
                if(speed > -moveSpeed){
                    speed-=dt*25;
                    movement.MoveWithSpeed(speed,movement.VerticleVelocity);
                }   
            }else if(inputManager.IsInputRight){
                if(speed < moveSpeed){
                    speed+=dt*25;
                    movement.MoveWithSpeed(speed,movement.VerticleVelocity);
                }
            }
            if (movement.IsInTheAir && movement.VerticleVelocity < 0)
            {
                anim.PlayAnimationHash(CharacterAnimation.jumpFallHash, false);
                stateMachine.ChangeState(StateMachine.jumpFall);
            }
            else if(!movement.IsInTheAir && movement.VerticleVelocity < 0)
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
                    stateMachine.ChangeState(StateMachine.idle);
                    movement.Stop();
                    anim.PlayAnimationHash(CharacterAnimation.idleHash, false);
                }
            }
        }


        public override void EnterState()
        {
            // Clears any gravity lock left on the movement component, for example one left by a
            // dash, so the jump arc can come down.
            movement.LockGravity = false;
            speed = movement.HorizontalVelocity;
        }

        public override void ExitState()
        {
        }

        public override void OnInputMoveLeft()
        {
            // Taking the real velocity lets a turn mid-jump ramp from actual motion.
            speed=movement.HorizontalVelocity;
            movement.SetDirection(-1, true);
        }


        public override void OnInputMoveRight()
        {
            speed=movement.HorizontalVelocity;
            movement.SetDirection(1, true);
        }


        public override void OnInputJump()
        {
            // A wall jump needs contact with a hard wall while airborne. Motion is cleared and
            // facing flipped before JumpWall.
            if (movement.IsHitHardWall && movement.IsInTheAir)
            {
                movement.Stop();
                movement.SetDirection(-movement.Direction, false);
                movement.JumpWall();
                anim.PlayAnimationHash(CharacterAnimation.jumpHash, false);
                stateMachine.ChangeState(StateMachine.wallJump);
                return;
            }
            // Otherwise the second press becomes a double jump.
            movement.Jump();
            stateMachine.ChangeState(StateMachine.doubleJump);
            anim.PlayAnimationHash(CharacterAnimation.doubleJumpHash, false);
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

        /// <summary>
        /// Trampoline contact: face along force.x, snap position, clear motion, add force, enter
        /// forceJump.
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
