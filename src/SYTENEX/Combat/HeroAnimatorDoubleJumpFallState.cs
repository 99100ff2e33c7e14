/*
 * Falling state after a double jump. It steers sideways, switches to wall sliding on a hard wall,
 * and on landing goes to move or idle, with a landing sound when grounded on exit. Unlike
 * dash-fall, it applies the stored speed again every update even with no direction held, so the
 * hero keeps momentum. Move inputs only change facing, and releasing input takes the real
 * horizontal velocity so the momentum matches actual motion. Attack, dash, climb blocks and
 * trampolines each leave the state; jump is ignored.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimatorDoubleJumpFallState : DoubleJumpFallState
    {
        /// <summary>
        /// Steering limit copied from WalkSpeed in InitState.
        /// </summary>
        private float moveSpeed;
        /// <summary>
        /// Carried horizontal speed. It is set on entry and on stop input, and changed by the ramp
        /// in UpdateState.
        /// </summary>
        private float speed;

        public HeroAnimatorDoubleJumpFallState()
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
            // again in this update.
            if(movement.IsHitHardWall){
                anim.PlayAnimationHash(CharacterAnimation.slideWallHash,false);
                stateMachine.ChangeState(StateMachine.slideWall);
                movement.SlideOnWall();
                return;
            }
            // Ramp of 25 units per second, tested before each step. Example: WalkSpeed 6, speed 2,
            // right held: the 4 units left take about 0.16 s.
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
                // With no input, the stored speed is applied again together with the current
                // vertical velocity, so the hero drifts on instead of stopping.
                movement.MoveWithSpeed(speed,movement.VerticleVelocity);
            }

            // Landing while moving downward plays fallIdle before idle. Landing otherwise enters
            // idle without starting a new animation. A held direction goes to move in both cases.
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
        }

        public override void ExitState()
        {
            if (!movement.IsInTheAir)
            {
                SoundManager.Instance.PlaySfxCharacter(SfxCharacter.Landing);
            }
        }

        /// <summary>
        /// Only facing changes. Speed keeps its value, so a reversal slows through zero by the ramp
        /// in UpdateState.
        /// </summary>
        public override void OnInputMoveLeft()
        {
            movement.SetDirection(-1, true);
        }


        public override void OnInputMoveRight()
        {
            movement.SetDirection(1, true);
        }


        public override void OnInputJump()
        {

        }


        public override void OnInputStopMove()
        {
            // Takes the real velocity so the carried momentum in UpdateState matches what the hero
            // is doing when input is released.
            speed=movement.HorizontalVelocity;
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
        /// Trampoline contact: face along force.x, snap to the given position, clear motion, add
        /// the force, enter forceJump.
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
