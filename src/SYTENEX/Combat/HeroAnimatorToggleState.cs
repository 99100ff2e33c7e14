/*
 * Plays the toggle animation for a fixed one-second timer, then leaves for move or idle depending
 * on held direction. Movement, jump and attack input cut it short; stop input is ignored and a hit
 * only plays the hit animation. A trampoline contact teleports the hero and switches to the forced
 * jump.
 */
using UnityEngine;
namespace SYTENEX.Combat
{
    public class HeroAnimatorToggleState : ToggleState
    {
        private float elapse;
        /// <summary>
        /// Duration in seconds that UpdateState accumulates dt against.
        /// </summary>
        private float timeToFinish = 1;

        public HeroAnimatorToggleState()
        {
        }
        public override void UpdateState(float dt)
        {
            elapse += dt;
            // The comparison is strict: with dt 0.016 the sum first exceeds 1 on frame 63, at
            // 1.008.
            if (elapse > timeToFinish)
            {
                FinishToggle();
            }
        }

        public override void EnterState()
        {
            anim.PlayAnimationHash(CharacterAnimation.toggleHash);
            // elapse is reset on every entry so a repeated toggle gets the full second again.
            elapse = 0;
        }

        public override void OnInputMoveLeft()
        {
            anim.PlayAnimationHash(CharacterAnimation.moveHash);
            stateMachine.ChangeState(StateMachine.move);

            movement.SetDirection(-1);
        }

        public override void OnInputMoveRight()
        {
            anim.PlayAnimationHash(CharacterAnimation.moveHash);
            stateMachine.ChangeState(StateMachine.move);

            movement.SetDirection(1);
        }

        public override void OnInputJump()
        {
            anim.PlayAnimationHash(CharacterAnimation.jumpHash);
            stateMachine.ChangeState(StateMachine.jump);
            movement.Jump();
        }

        public override void OnInputStopMove()
        {
            
        }

        public override void OnInputAttack()
        {
            stateMachine.Attack();
        }

        public override void OnHit(int priority)
        {
            anim.PlayAnimationHash(CharacterAnimation.hitHash);
        }


        private void FinishToggle()
        {
            // Right wins when both directions are held; with neither held the hero stops in idle.
            if (inputManager.IsInputRight)
            {
                anim.PlayAnimationHash(CharacterAnimation.moveHash);
                stateMachine.ChangeState(StateMachine.move);
                movement.SetDirection(1);
            }
            else if (inputManager.IsInputLeft)
            {
                anim.PlayAnimationHash(CharacterAnimation.moveHash);
                stateMachine.ChangeState(StateMachine.move);
                movement.SetDirection(-1);
            }
            else
            {
                anim.PlayAnimationHash(CharacterAnimation.idleHash);
                stateMachine.ChangeState(StateMachine.idle);
                movement.Stop();
            }

        }

        public override void ForceByTrampolines(Vector3 position, Vector2 force)
        {
            // Facing follows the sign of force.x and is untouched when it is zero; the hero is
            // then placed at position with velocity cleared so AddForce alone sets the launch.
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
