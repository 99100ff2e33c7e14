/*
 * Ground movement state. EnterState resets speed to zero, and UpdateState raises it by 40 per
 * second in the facing direction until its size reaches WalkSpeed. When a move-idle or idle-move
 * transition clip ends, the main move animation starts once and MoveForward is called, tracked by
 * isCompleteFade. Starting to fall passes to jumpFall. Releasing input goes to idle with the
 * move-idle clip, jump and dash leave for their states, and trampolines launch into forceJump.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimatorMoveState : MoveState
    {
        /// <summary>
        /// Speed limit copied from WalkSpeed in InitState.
        /// </summary>
        private float moveSpeed;
        /// <summary>
        /// Current ground speed. It starts at zero on each entry.
        /// </summary>
        private float speed;
        /// <summary>
        /// True once the move animation has replaced a transition clip. It stops further checks
        /// until the next entry.
        /// </summary>
        private bool isCompleteFade;
        /// <summary>
        /// Ground acceleration in units per second, faster than the 25 used by the air states.
        /// </summary>
        private float smooth = 40;

        public HeroAnimatorMoveState()
        {
        }

        public override void InitState(IComponentManager componentManager)
        {
            base.InitState(componentManager);
            moveSpeed=movement.WalkSpeed;
        }

        public override void UpdateState(float dt)
        {
            //Transition to jump state fall
            if (movement.IsInTheAir && movement.VerticleVelocity < 0)
            {
                // There is no return here, so the rest of UpdateState still runs in the same call
                // after the change to jumpFall.
                anim.PlayAnimationHash(CharacterAnimation.doubleJumpFallHash, false);
                stateMachine.ChangeState(StateMachine.jumpFall);
            }

            // Example: WalkSpeed 6 and facing -1: speed goes 0, -0.8, -1.6 at dt 0.02, about 0.15
            // s in total. Growth stops once the size of speed reaches moveSpeed.
            if (Mathf.Abs(speed) < moveSpeed)
            {
                speed += dt * smooth * movement.Direction;
                movement.MoveWithSpeed(speed, movement.VerticleVelocity);
            }

            if (isCompleteFade)
            {
                return;
            }
            

            // Only the transition clips are waited on. Once one ends, the looping move animation
            // starts and MoveForward is called once.
            if (anim.PlayingHashAnim == CharacterAnimation.moveIdleHash || anim.PlayingHashAnim == CharacterAnimation.idleMoveHash)
            {
                if (anim.IsEndCurrentAnimation)
                {
                    anim.PlayAnimationHash(CharacterAnimation.moveHash, false);
                    isCompleteFade = true;
                    movement.MoveForward();
                }
            }
        }


        public override void EnterState()
        {
            isCompleteFade = false;
            // Clears any pending moveIdle trigger so a stale stop transition does not play after
            // entering move.
            anim.ResetTriggerAnimationByHash(CharacterAnimation.moveIdleHash);
            speed=0;
        }

        public override void ExitState()
        {
        }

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
            movement.Jump();
            anim.PlayAnimationHash(CharacterAnimation.jumpHash, false);
            stateMachine.ChangeState(StateMachine.jump);
        }


        public override void OnInputStopMove()
        {
            // Clears the move trigger before starting move-idle, so the stop transition is not
            // overridden.
            anim.ResetTriggerAnimationByHash(CharacterAnimation.moveHash);
            anim.PlayAnimationHash(CharacterAnimation.moveIdleHash, false);
            stateMachine.ChangeState(StateMachine.idle);
            movement.Stop();
        }

        public override void OnInputDash()
        {
            stateMachine.ChangeState(StateMachine.dash);
        }

        /// <summary>
        /// In this state a touched skill is triggered directly.
        /// </summary>
        public override void OnTriggerSkill(ISkill skill)
        {
            skill.BeTriggered();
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
