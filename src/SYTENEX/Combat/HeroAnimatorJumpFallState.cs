/*
 * Falling state after a jump or a walk off a ledge. It steers sideways with a ramped speed and
 * keeps applying that speed when no direction is held. A hard wall leads to wall sliding, and
 * landing leads to move or idle, with a landing sound when grounded on exit. Jump input starts a
 * double jump from rest. Move inputs only change facing, while stop input copies in the real
 * horizontal velocity for the carried momentum. Attack, dash, climb blocks and trampolines each
 * leave the state.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimatorJumpFallState : JumpFallState
    {
        /// <summary>
        /// Steering limit copied from WalkSpeed in InitState.
        /// </summary>
        private float moveSpeed;
        /// <summary>
        /// Carried horizontal speed. It is set on entry and on stop input, and changed by the ramp.
        /// </summary>
        private float speed;

        public HeroAnimatorJumpFallState()
        {
        }

        public override void InitState(IComponentManager componentManager)
        {
            base.InitState(componentManager);
            moveSpeed=movement.WalkSpeed;
        }

        public override void UpdateState(float dt)
        {
            // A hard wall takes priority. Returning keeps the landing checks from changing state
            // again.
            if(movement.IsHitHardWall){
                anim.PlayAnimationHash(CharacterAnimation.slideWallHash,false);
                stateMachine.ChangeState(StateMachine.slideWall);
                movement.SlideOnWall();
                return;
            }
            // Ramp of 25 units per second, tested before each step. Example: WalkSpeed 5, speed 0,
            // left held, dt 0.02: -0.5 per frame, reaching -5 after 10 frames.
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
            }else
            {
                // With no input the stored speed keeps being applied, so the hero drifts at that
                // speed.
                movement.MoveWithSpeed(speed,movement.VerticleVelocity);
            }
            
            // Landing while moving downward plays fallIdle before idle. Landing otherwise enters
            // idle without starting an animation. A held direction goes to move in both cases.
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
            speed=movement.HorizontalVelocity;
            anim.PlayAnimationHash(CharacterAnimation.jumpFallHash, false);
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
            // SetDirection is called only when facing actually changes. Speed is left alone, so
            // the ramp handles the reversal.
            if (movement.Direction != -1) movement.SetDirection(-1, true);
        }


        public override void OnInputMoveRight()
        {
            if (movement.Direction != 1) movement.SetDirection(1, true);
        }


        public override void OnInputJump()
        {
            // Both values passed to MoveWithSpeed are zero before Jump, so the double jump starts
            // from rest, not from the fall speed.
            movement.MoveWithSpeed(0,0);
            anim.PlayAnimationHash(CharacterAnimation.doubleJumpHash, false);
            movement.Jump();
            stateMachine.ChangeState(StateMachine.doubleJump);

        }


        public override void OnInputStopMove()
        {
           // Takes the real velocity so the momentum carried in UpdateState matches actual motion
           // when input is released.
           speed=movement.HorizontalVelocity;
        }


        public override void OnInputAttack()
        {
            stateMachine.Attack();
        }

        public override void OnInputDash()
        {
            //Transition to dash state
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
