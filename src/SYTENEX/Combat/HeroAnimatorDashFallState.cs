/*
 * Airborne state used after a dash ends in mid-air. It steers the hero sideways, switches to wall
 * sliding on a hard wall, and picks move or idle on landing. EnterState copies the current
 * horizontal velocity into the private speed. UpdateState then ramps that speed toward plus or
 * minus WalkSpeed while a direction is held, and the move-input handlers copy the real velocity in
 * again so a turn starts from actual motion. ExitState plays the landing sound only if the hero is
 * grounded. Jump and stop inputs do nothing here.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimatorDashFallState : HeroDashFallState
    {
        /// <summary>
        /// Limit for air steering. It is copied from WalkSpeed once in InitState, so later changes
        /// to WalkSpeed are not seen by this state.
        /// </summary>
        private float moveSpeed;
        /// <summary>
        /// Horizontal speed built up by steering. It is kept between updates and is set from the
        /// real velocity on entry and on each move input.
        /// </summary>
        private float speed;

        public HeroAnimatorDashFallState()
        {
        }

        public override void InitState(IComponentManager componentManager)
        {
            base.InitState(componentManager);
            moveSpeed=movement.WalkSpeed;
        }

        public override void UpdateState(float dt)
        {
            // The wall check comes before steering and landing. Returning here stops this update
            // from making a second state change.
            if(movement.IsHitHardWall){
                anim.PlayAnimationHash(CharacterAnimation.slideWallHash,false);
                stateMachine.ChangeState(StateMachine.slideWall);
                movement.SlideOnWall();
                return;
            }
            // Speed changes by 25 units per second. With dt 0.02 that is 0.5 per frame, so going
            // from 0 to -5 takes 10 frames. The limit is tested before the step, so speed can pass
            // it by up to one step. With no direction held, no MoveWithSpeed call is made.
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
            
            // On landing, both vertical-velocity branches go to move if a direction is held. Only
            // the downward branch plays fallIdle before idle. The other branch enters idle without
            // starting an animation.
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
                else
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
                    }
                }
            }
            
           
        }


        public override void EnterState()
        {
            speed = movement.HorizontalVelocity;
        }

        public override void ExitState()
        {
            if (!movement.IsInTheAir)
            {
                SoundManager.Instance.PlaySfxCharacter(SfxCharacter.Landing);
            }
        }

        public override void OnInputMoveLeft()
        {
            // Taking the real velocity lets the ramp continue from how fast the hero is actually
            // moving, not from the last value it computed.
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
        }


        public override void OnInputStopMove()
        {
        }


        public override void OnInputAttack()
        {
           stateMachine.Attack();
        }

        public override void OnHitClimbBlock()
        {
            stateMachine.ChangeState(StateMachine.climb);
        }


        /// <summary>
        /// Facing follows the sign of force.x, and zero keeps the current facing. The position
        /// snaps to the given point and motion is cleared so the force acts from rest. The state
        /// then becomes forceJump.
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
