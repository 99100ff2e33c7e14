/*
 * Plays the relax animation on entry and returns the hero to idle once it has fully played, while
 * movement, jump, attack and dash input cut it short. Transitions go through the shared state
 * machine by name; hits only play the hit animation without leaving the state. A trampoline
 * contact teleports the hero and hands over to the forced-jump state.
 */
#region using directives

using UnityEngine;


using SYTENEX.Utilities;
using SYTENEX.Gameplay;
using TMPro;
#endregion



namespace SYTENEX.Combat
{
    public class HeroAnimatorRelaxState : RelaxState
    {
        public HeroAnimatorRelaxState()
        {

        }
        public override void UpdateState(float dt)
        {
            // PlayingHashAnim is the last hash requested, so after a hit replaces relaxHash this
            // check stays false and the hero remains in relax until other input moves it on.
            if (anim.PlayingHashAnim == CharacterAnimation.relaxHash && anim.IsEndCurrentAnimation)
            {
                stateMachine.ChangeState(StateMachine.idle);
                anim.PlayAnimationHash(CharacterAnimation.idleHash);
            }
        }

        public override void EnterState()
        {
            anim.PlayAnimationHash(CharacterAnimation.relaxHash);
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
            anim.PlayAnimationHash(CharacterAnimation.hitHash);
        }

        public override void ForceByTrampolines(Vector3 position, Vector2 force)
        {
            // A zero horizontal force leaves the facing unchanged; otherwise facing follows the
            // sign of force.x. Position is set and velocity cleared before AddForce so the launch
            // starts from rest at the given point.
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
