/*
 * Plays the revival animation, then resumes in move or idle according to held direction input.
 * Holding a direction on entry skips the animation and moves at once. Jump, attack and triggered
 * skills act during revival, hits only play the hit animation, and victory, dash and tool input
 * are ignored.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class RevivalState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected StateMachine stateMachine;
        protected InputManager inputManager;
        protected CharacterMovement movement;

        public RevivalState()
        {

        }
        /// <summary>
        /// Not virtual, unlike the handlers. It caches the references every other member reads.
        /// </summary>
        public void InitState(IComponentManager componentManager)
        {
            this.componentManager = componentManager;
            anim = componentManager.CharacterAnimation;
            stateMachine = componentManager.CharacterStateMachine;
            inputManager = componentManager.InputManager;
            movement = componentManager.CharacterMovement;
        }

        public virtual void UpdateState(float dt)
        {
            // Uses >= with a 0.1 margin, so a clip length of 2 hands over once the time reaches
            // 1.9.
            if (anim.AnimTime(StateMachine.revival) >= anim.AnimTimeLength(StateMachine.revival) - 0.1f)
            {
                // Right is checked before left here, while EnterState checks left first, so
                // holding both gives different results in the two places.
                if (inputManager.IsInputRight)
                {
                    anim.PlayAnimation(StateMachine.move, false, 1);
                    stateMachine.ChangeState(StateMachine.move);
                    movement.SetDirection(Direction.RIGHT, true);
                }
                else if (inputManager.IsInputLeft)
                {
                    anim.PlayAnimation(StateMachine.move, false, 1);
                    stateMachine.ChangeState(StateMachine.move);
                    movement.SetDirection(Direction.LEFT, true);
                }
                else
                {
                    stateMachine.ChangeState(StateMachine.idle);
                    anim.PlayAnimation(StateMachine.idle, false, 1);
                }
                return;
            }
        }

        public virtual void EnterState()
        {
            // Calls the move handlers, which change state from inside EnterState, so the revival
            // animation never starts.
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
                anim.PlayAnimation(StateMachine.revival, false, 1);
            }
        }

        public virtual void ExitState() { }

        public virtual void OnInputMoveLeft()
        {
            anim.PlayAnimation(StateMachine.move, false, 1);
            stateMachine.ChangeState(StateMachine.move);
            movement.SetDirection(Direction.LEFT, true);
        }

        public virtual void OnInputMoveRight()
        {
            anim.PlayAnimation(StateMachine.move, false, 1);
            stateMachine.ChangeState(StateMachine.move);
            movement.SetDirection(Direction.RIGHT, true);
        }

        public virtual void OnInputJump()
        {
            anim.PlayAnimation(StateMachine.jump, false, 1);
            stateMachine.ChangeState(StateMachine.jump);
            movement.Jump();
        }

        public virtual void OnInputStopMove() { }

        public virtual void OnInputDash() { }
        public virtual void OnInputAttack()
        {
            stateMachine.Attack();
        }

        public string Name()
        {
            return StateMachine.revival;
        }

        public virtual void OnTriggerSkill(ISkill skill)
        {
            skill.BeTriggered();
        }
        public virtual void OnInputTool() { }

        public virtual void OnHit(int priority)
        {
            anim.PlayAnimation(CharacterAnimation.hit, false, 1);
        }

        /// <summary>
        /// Victory does nothing here, unlike relax, which walks off on a victory signal.
        /// </summary>
        public virtual void OnVictory(int direction) { }

        public virtual void OnHitClimbBlock() { }

        public virtual void ForceByTrampolines(Vector3 position, Vector2 force) { }
    }
}
