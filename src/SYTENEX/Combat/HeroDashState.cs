/*
 * Runs a timed horizontal dash. The speed is fixed once at init as dash distance over dash
 * duration. Each frame moves the hero at that speed along the direction read on entry, and once
 * elapsed time reaches the duration the state switches to dashFall. On entry the ghost-shadow and
 * dash effects start; exit stops the shadow and clears the gravity lock.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroDashState : DashState
    {
        float dashVelocity;

        int dashDirection;
        private IEffectController effectController;

        public override void InitState(IComponentManager componentManager)
        {
            base.InitState(componentManager);
            effectController = componentManager.EffectController;
            // Example: a distance of 4 over a duration of 0.5 gives 8 per second. Because this is
            // computed only here, later changes to either value are not picked up.
            dashVelocity = movement.DashDistance / movement.DashDuration;
        }

        public override void UpdateState(float dt)
        {
            // Vertical speed is held at 0 for the whole dash.
            movement.MoveWithSpeed(dashVelocity * dashDirection, 0);
            dashElapse += dt;
            if (dashElapse >= movement.DashDuration)
            {
                OnFinishDash();
            }
        }

        public override void EnterState()
        {
            dashElapse = 0;
            movement.Dash();

            // Read once on entry. The move handlers below are empty, so held keys cannot turn the
            // hero mid-dash.
            dashDirection = movement.Direction;

            anim.PlayAnimation(StateMachine.dash);
            effectController.EnableGhostShadow(true);
            effectController.ShowFxDash();
        }

        public override void ExitState()
        {
            // LockGravity is cleared on every exit from this state.
            movement.LockGravity = false;
            effectController.EnableGhostShadow(false);
        }

        //Input handling

        public override void OnInputMoveLeft()
        {
        }

        public override void OnInputMoveRight()
        {
        }

        public override void OnInputJump()
        {
        }

        public override void OnInputStopMove()
        {
        }

        public override void OnInputAttack()
        {
        }

        /// <summary>
        /// The state changes to dashFall first, then its animation is set to the double-jump fall
        /// clip. The facing comes from held input, falling back to the dash direction when nothing
        /// is held.
        /// </summary>
        public override void OnFinishDash()
        {
            stateMachine.ChangeState(StateMachine.dashFall);
            anim.PlayAnimation(StateMachine.doubleJumpFall);
            if (inputManager.IsInputLeft)
            {
                movement.SetDirection(Direction.LEFT, true);
            }
            else if (inputManager.IsInputRight)
            {
                movement.SetDirection(Direction.RIGHT, true);
            }
            else //keep the last direction
            {
                movement.SetDirection(dashDirection, true);
            }
        }
    }
}
