/*
 * Handles the hero clinging to and sliding down a wall. On entry it plays the jump-slide
 * animation, stops motion and resets the slide timer and speed. Each frame it leaves for move or
 * idle on landing, for jump-fall once wall contact is lost, and otherwise pins the hero for 0.3 s
 * before sliding down with a speed that ramps toward movement's SlideSpeed. Jump pushes off into
 * the wall-jump state; horizontal, attack and stop input are ignored while on the wall.
 */
#region using directives


using UnityEngine;

#endregion

namespace SYTENEX.Combat
{
    public class HeroAnimatorSlideWallState : SlideWallState
    {
        /// <summary>
        /// Never assigned in this class, so it keeps its default of 0 and each slide starts from
        /// rest.
        /// </summary>
        private float startVerticle;
        private float verticleSpeed;
        private float jumpSlideTime;
        /// <summary>
        /// Speed gained per second by the downward slide in SlideBySpeed.
        /// </summary>
        private float smooth = 7;


        #region CONSTRUCTOR
        public HeroAnimatorSlideWallState()
        {
        }
        #endregion


        public override void UpdateState(float dt)
        {
            if (movement.IsInTheAir == false)
            {
                if (inputManager.IsInputLeft)
                {
                    anim.PlayAnimationHash(CharacterAnimation.moveHash);
                    stateMachine.ChangeState(StateMachine.move);
                    movement.MoveDirection(-1);
                }
                else if (inputManager.IsInputRight)
                {
                    anim.PlayAnimationHash(CharacterAnimation.moveHash);
                    stateMachine.ChangeState(StateMachine.move);
                    movement.MoveDirection(1);
                }
                else
                {
                    anim.PlayAnimationHash(CharacterAnimation.fallIdleHash);
                    stateMachine.ChangeState(StateMachine.idle);
                    movement.Stop();
                }
            }
            else
            {
                if (movement.IsHitHardWall == false)
                {
                    stateMachine.ChangeState(StateMachine.jumpFall);
                    anim.PlayAnimationHash(CharacterAnimation.jumpFallHash);

                    // Horizontal motion is kept only while a direction is held; with no input the
                    // hero is stopped as the fall begins.
                    if (inputManager.IsInputLeft == false && inputManager.IsInputRight == false)
                    {
                        movement.Stop();
                    }
                }
                else
                {
                    jumpSlideTime += dt;
                    // For the first 0.3 s on the wall the hero is held in place; at 60 frames per
                    // second that is about 18 frames.
                    if(jumpSlideTime < 0.3f)
                    {
                        movement.Stop();
                        movement.MoveWithSpeed(0, 0);
                    }
                    else
                    {
                        // Gravity unlock and the slide animation are applied only when the last
                        // requested hash is not jumpSlideHash.
                        if (anim.PlayingHashAnim != CharacterAnimation.jumpSlideHash)
                        {
                            movement.LockGravity = false;
                            anim.PlayAnimationHash(CharacterAnimation.slideWallHash);
                        }
                        movement.EnableSlideFx(true);
                        SlideBySpeed(dt);
                    }

                    
                }
            }

        }

        public override void EnterState()
        {
            jumpSlideTime = 0;
            verticleSpeed = startVerticle;
            anim.PlayAnimationHash(CharacterAnimation.jumpSlideHash);
            movement.MoveWithSpeed(0, 0);
            SoundManager.Instance.PlaySfxCharacter(SfxCharacter.Landing);
           
        }

        public override void ExitState()
        {
            movement.EnableSlideFx(false);

            if (movement.IsInTheAir == false)
            {
                SoundManager.Instance.PlaySfxCharacter(SfxCharacter.Landing);
            }
        }

        public override void OnInputMoveLeft()
        {
        }

        public override void OnInputMoveRight()
        {
        }

        public override void OnInputJump()
        {
            // Facing is reversed before JumpWall, so the wall jump uses the new direction.
            movement.SetDirection(-movement.Direction, false);
            movement.JumpWall();
            anim.PlayAnimationHash(CharacterAnimation.jumpHash);
            stateMachine.ChangeState(StateMachine.wallJump);
            
        }

        public override void OnInputAttack()
        {
        }

        public override void OnInputStopMove()
        {
        }

        private void SlideBySpeed(float dt)
        {
            // Speed grows by smooth * dt until it reaches SlideSpeed and may pass it by under one
            // step: with dt 0.02 each frame adds 0.14. The negative sign makes the slide go
            // downward while horizontal velocity is kept.
            if (verticleSpeed < movement.SlideSpeed)
            {
                verticleSpeed += smooth * dt;
            }

            movement.MoveWithSpeed(movement.HorizontalVelocity, -verticleSpeed);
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
