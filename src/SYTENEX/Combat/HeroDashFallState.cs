/*
 * Drives the hero's fall after a dash. Each frame it first checks for a hard wall, then for
 * landing, and hands control to the slide-wall, move or idle state. A ghost-shadow effect is
 * switched on at entry and off at exit. During this fall, jump, stop and attack input are ignored,
 * and left and right only turn the hero.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroDashFallState : DoubleJumpFallState
    {
        /// <summary>
        /// Wall contact is checked before landing. The hero counts as landed only when no longer in
        /// the air, and while still airborne nothing changes.
        /// </summary>
        public override void UpdateState(float dt)
        {
            if (movement.IsHitHardWall)
            {
                // The slide clip is started before the switch to slideWall, and the wall-slide
                // movement is applied after it.
                anim.PlayAnimation(StateMachine.slideWall);
                stateMachine.ChangeState(StateMachine.slideWall);
                movement.SlideOnWall();
            }
            else
            {
                // Landing while still moving downward: a held direction leads to move, otherwise
                // the fall-idle clip plays and the state becomes idle.
                if (!movement.IsInTheAir && movement.VerticleVelocity < 0)
                {
                    if (inputManager.IsInputRight)
                    {
                        anim.PlayAnimation(StateMachine.move);
                        stateMachine.ChangeState(StateMachine.move);
                        movement.SetDirection(Direction.RIGHT);
                    }
                    else if (inputManager.IsInputLeft)
                    {
                        anim.PlayAnimation(StateMachine.move);
                        stateMachine.ChangeState(StateMachine.move);
                        movement.SetDirection(Direction.LEFT);
                    }
                    else
                    {
                        anim.PlayAnimation(CharacterAnimation.fallIdle);
                        stateMachine.ChangeState(StateMachine.idle);
                        movement.Stop();
                    }
                }
                else if (!movement.IsInTheAir)
                {
                    // Grounded with zero or upward vertical velocity: the same choice is made, but
                    // with the plain idle clip instead of fall-idle.
                    if (inputManager.IsInputRight)
                    {
                        anim.PlayAnimation(StateMachine.move);
                        stateMachine.ChangeState(StateMachine.move);
                        movement.SetDirection(Direction.RIGHT);
                    }
                    else if (inputManager.IsInputLeft)
                    {
                        anim.PlayAnimation(StateMachine.move);
                        stateMachine.ChangeState(StateMachine.move);
                        movement.SetDirection(Direction.LEFT);
                    }
                    else
                    {
                        anim.PlayAnimation(StateMachine.idle);
                        stateMachine.ChangeState(StateMachine.idle);
						movement.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// The shadow is switched on here and off in ExitState, so it lasts while the hero stays in
        /// this state.
        /// </summary>
        public override void EnterState()
        {
            componentManager.EffectController.EnableGhostShadow(true);
        }

        public override void ExitState()
        {
            componentManager.EffectController.EnableGhostShadow(false);
        }

        public override string Name()
        {
            return StateMachine.dashFall;
        }

        /// <summary>
        /// Left and right only turn the hero here; every change of state happens in UpdateState.
        /// </summary>
        public override void OnInputMoveLeft()
        {
            movement.SetDirection(Direction.LEFT, true);
        }

        public override void OnInputMoveRight()
        {
            movement.SetDirection(Direction.RIGHT, true);
        }

        /// <summary>
        /// Jump, stop and attack are swallowed, so no double jump or second dash can start from
        /// this fall.
        /// </summary>
        public override void OnInputJump()
        {
            //DO NOTHING
        }

        public override void OnInputStopMove()
        {
            //DO NOTHING
        }

        public override void OnInputAttack()
        {
            //DO NOTHING
        }
    }
}
