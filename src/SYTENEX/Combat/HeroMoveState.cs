/*
 * Keeps the hero running. Turning sets the direction, jump enters jump, and releasing the keys
 * stops the hero into idle with the move-idle clip. Descending in the air switches to jumpFall
 * with the double-jump fall clip. Skills triggered while moving are fired directly.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroMoveState : MoveState
    {
        public override void UpdateState(float dt)
        {
            if (movement.IsInTheAir && movement.VerticleVelocity < 0)
            {
                stateMachine.ChangeState(StateMachine.jumpFall);
                anim.PlayAnimation(StateMachine.doubleJumpFall);
            }
        }

        public override void EnterState()
        {
            //DO NOTHING
        }

        public override void ExitState()
        {
            //DO NOTHING
        }

        public override void OnInputMoveLeft()
        {
            movement.SetDirection(Direction.LEFT, true);
        }

        public override void OnInputMoveRight()
        {
            movement.SetDirection(Direction.RIGHT, true);
        }

        public override void OnInputJump()
        {
            movement.Jump();
            anim.PlayAnimation(StateMachine.jump);
            stateMachine.ChangeState(StateMachine.jump);
        }

        public override void OnInputStopMove()
        {
            // The idle state replays its own idle clip once this moveIdle clip nears its end.
            anim.PlayAnimation(CharacterAnimation.moveIdle);
            stateMachine.ChangeState(StateMachine.idle);
            movement.Stop();
        }
        public override void OnTriggerSkill(ISkill skill)
        {
            skill.BeTriggered();
        }
    }
}
