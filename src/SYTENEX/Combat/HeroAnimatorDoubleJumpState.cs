/*
 * Rising part of a double jump. Held input ramps a stored horizontal speed. A hard wall goes
 * straight to slideWall, starting to fall hands off to doubleJumpFall, and touching ground picks
 * move or idle. Jump input near a wall while airborne performs a wall jump; otherwise a further
 * jump is ignored.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimatorDoubleJumpState : DoubleJumpState
    {
        /// <summary>
        /// Steering limit copied from WalkSpeed in InitState.
        /// </summary>
        private float moveSpeed;
        /// <summary>
        /// Horizontal speed for steering. It is set on entry and on each move input.
        /// </summary>
        private float speed;

        public HeroAnimatorDoubleJumpState()
        {
        }

        public override void InitState(IComponentManager componentManager)
        {
            base.InitState(componentManager);
            moveSpeed=movement.WalkSpeed;
        }

        public override void UpdateState(float dt)
        {
            // Unlike the fall states, this plays no slide animation and does not call SlideOnWall.
            // It only changes state.
            if(movement.IsHitHardWall){
                stateMachine.ChangeState(StateMachine.slideWall);
                return;
            }
            // Same ramp as the other air states: 25 units per second, stopping once speed reaches
            // plus or minus moveSpeed.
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
            // Moving downward in the air passes to doubleJumpFall with its animation. Grounded,
            // move or idle is chosen whatever the vertical velocity.
            if (movement.IsInTheAir && movement.VerticleVelocity < 0)
            {
                anim.PlayAnimationHash(CharacterAnimation.doubleJumpFallHash, false);
                stateMachine.ChangeState(StateMachine.doubleJumpFall);
            }
            else if(!movement.IsInTheAir)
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
            speed = movement.HorizontalVelocity;
        }

        public override void ExitState()
        {
        }

        public override void OnInputMoveLeft()
        {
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
            // A wall jump needs the hero airborne and within 0.4 units of a hard wall. Facing is
            // flipped before JumpWall, so the hero turns away from the wall.
            if(movement.DistanceToHardWall()<0.4f && movement.IsInTheAir)
            {
                movement.SetDirection(-movement.Direction, false);
                movement.JumpWall();
                anim.PlayAnimationHash(CharacterAnimation.jumpHash, false);
                stateMachine.ChangeState(StateMachine.wallJump);
            }
        }


        public override void OnInputStopMove()
        {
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
