/*
 * Runs the wall slide. On entry the hero stops and the jump-slide clip plays, and while that clip
 * runs the hero is held still. After it ends, gravity is unlocked, the slide clip and effect
 * start, and the hero slides down at a speed that ramps up to the movement's slide speed. Landing
 * leads to move or idle, leaving the wall leads to jumpFall, and jump pushes off the wall into the
 * jump state.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroSlideWallState : SlideWallState
    {
        /// <summary>
        /// Keeps its default 0 here, so verticleSpeed starts each slide from 0.
        /// </summary>
        float startVerticle;
        private float verticleSpeed = 0;
        /// <summary>
        /// How much the downward slide speed grows per second.
        /// </summary>
        private float smooth = 5;

        public override void UpdateState(float dt)
        {
            if (!movement.IsInTheAir)
            {
                if (inputManager.IsInputLeft)
                {
                    anim.PlayAnimation(StateMachine.move);
                    stateMachine.ChangeState(StateMachine.move);
                    movement.MoveDirection(Direction.LEFT);
                }
                else if (inputManager.IsInputRight)
                {
                    anim.PlayAnimation(StateMachine.move);
                    stateMachine.ChangeState(StateMachine.move);
                    movement.MoveDirection(Direction.RIGHT);
                }
                else
                {
                    anim.PlayAnimation(CharacterAnimation.fallIdle);
                    stateMachine.ChangeState(StateMachine.idle);
                    movement.Stop();
                }
            }
            else if (!movement.IsHitHardWall)
            {
                stateMachine.ChangeState(StateMachine.jumpFall);
                anim.PlayAnimation(StateMachine.jumpFall);
                // This is false only when both left and right are held. InputManager clears one
                // direction whenever the other is pressed, so in practice the hero is stopped on
                // leaving the wall.
                if (!inputManager.IsInputLeft || !inputManager.IsInputRight)
                {
                    movement.Stop();
                }
            }
            else {
                float timeAnim = anim.AnimTime(CharacterAnimation.jumpSlide);
                // While the jump-slide clip is more than 0.1 from its end, the hero is pinned in
                // place.
                if (timeAnim < anim.AnimTimeLength(CharacterAnimation.jumpSlide) - 0.1f && timeAnim > 0){
					movement.Stop();
					movement.MoveWithSpeed(0, 0);
				} 
                else {
					// The gravity unlock, slide clip and effect are applied only while the
					// jump-slide clip reports a positive time; the slide movement itself runs on
					// every frame of this branch.
					if (timeAnim > 0)
					{
						this.movement.LockGravity = false;
						anim.PlayAnimation(StateMachine.slideWall);
						movement.EnableSlideFx(true);
					}
                    SlideBySpeed(dt);
                }
            }
        }

        public override void EnterState()
        {
            verticleSpeed = startVerticle;
            anim.PlayAnimation(CharacterAnimation.jumpSlide);
            movement.MoveWithSpeed(0, 0);
        }

        public override void ExitState()
        {
            movement.EnableSlideFx(false);
        }

        public override void OnInputMoveLeft()
        {
        }

        public override void OnInputMoveRight()
        {
        }

        public override void OnInputJump()
        {
            movement.SetDirection(-movement.Direction, false);
            movement.JumpWall();
            anim.PlayAnimation(StateMachine.jump);
            stateMachine.ChangeState(StateMachine.jump);
        }

        public override void OnInputAttack()
        {
            // DO NOTHING
        }

        public override void OnInputStopMove()
        {
        }
        private void SlideBySpeed(float dt)
        {
            // Example: with smooth 5 and dt 0.02 the speed grows by 0.1 per frame. Because the
            // check comes before the add, the last step can pass SlideSpeed by up to smooth*dt.
            // The speed is then applied downward, and horizontal velocity is kept.
            if (verticleSpeed < movement.SlideSpeed)
            {
                verticleSpeed += smooth * dt;
            }
            movement.MoveWithSpeed(movement.HorizontalVelocity, -verticleSpeed);

        }
    }
}
