/*
 * Standing state. It passes straight to move if a direction is held on entry, drops into jumpFall
 * when it starts falling, and switches to relax after 10 seconds. While a transition clip
 * (fall-idle, move-idle, hit or idle-move) plays, it waits for the clip to end and then plays the
 * plain idle animation once, tracked by isCompleteFade. Jump, tool, attack and dash inputs each
 * lead to their own state.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimatorIdleState : IdleState
    {
        /// <summary>
        /// Seconds since entry, compared with timeToRelax.
        /// </summary>
        private float idleElapse;
        /// <summary>
        /// True once plain idle has been started, which ends the transition check. It is reset on
        /// entry and by OnHit.
        /// </summary>
        private bool isCompleteFade;

        private float timeToRelax = 10;

        public HeroAnimatorIdleState()
        {
        }

        public override void UpdateState(float dt)
        {
            // Moving downward in the air, for example after walking off a ledge, leaves idle at
            // once.
            if (movement.IsInTheAir && movement.VerticleVelocity < 0)
            {
                stateMachine.ChangeState(StateMachine.jumpFall);
                anim.PlayAnimationHash(CharacterAnimation.doubleJumpFallHash, false);
                return;
            }

            idleElapse += dt;
            // At 60 updates per second this takes about 600 updates. It is checked before the
            // fade, so relax happens even if the fade never completes.
            if (idleElapse > timeToRelax)
            {
                stateMachine.ChangeState(StateMachine.relax);
                return;
            }

            if (isCompleteFade) return;

            if (anim.PlayingHashAnim == CharacterAnimation.fallIdleHash ||
                anim.PlayingHashAnim == CharacterAnimation.moveIdleHash ||
                anim.PlayingHashAnim == CharacterAnimation.hitHash ||
                anim.PlayingHashAnim == CharacterAnimation.idleMoveHash)
            {
                // The idleElapse > dt test skips the first update after entry, where idleElapse
                // equals dt. The swap to plain idle can only happen from the second update on.
                if (anim.IsEndCurrentAnimation && idleElapse > dt)
                {
                    anim.PlayAnimationHash(CharacterAnimation.idleHash, false);
                    isCompleteFade = true;
                }
            }
        }


        public override void EnterState()
        {
            isCompleteFade = false;
            idleElapse = 0;
            // Handing off here means ChangeState to move is called from inside EnterState.
            if (inputManager.IsInputLeft)
            {
                OnInputMoveLeft();
            }
            else if (inputManager.IsInputRight)
            {
                OnInputMoveRight();
            }
            else
            {
            }
        }

        public override void ExitState()
        {
        }

        public override void OnInputMoveLeft()
        {
            anim.PlayAnimationHash(CharacterAnimation.moveHash, false);
            stateMachine.ChangeState(StateMachine.move);
            movement.SetDirection(-1, true);
        }


        public override void OnInputMoveRight()
        {
            anim.PlayAnimationHash(CharacterAnimation.moveHash, false);
            stateMachine.ChangeState(StateMachine.move);
            movement.SetDirection(1, true);
        }


        /// <summary>
        /// The animation plays and the state changes before Jump is called on the movement
        /// component.
        /// </summary>
        public override void OnInputJump()
        {
            anim.PlayAnimationHash(CharacterAnimation.jumpHash, false);
            stateMachine.ChangeState(StateMachine.jump);
            movement.Jump();
        }

        public override void OnInputTool()
        {
            stateMachine.ChangeState(StateMachine.toggle);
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

        public override void OnHit(int priority)
        {
            // Playing the hit animation in Idle lets UpdateState fade back to plain idle when it
            // ends, even after an earlier fade.
            anim.PlayAnimationHash(CharacterAnimation.hitHash, false);
            isCompleteFade = false;
        }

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
