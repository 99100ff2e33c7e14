/*
 * Shared part of the wall-jump state. InitState caches references and Name reports the wall-jump
 * key. Hit, dash, tool, climb-block and trampoline events do nothing. A victory signal reuses the
 * move handlers or stops input and movement.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public partial class WallJumpState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected StateMachine stateMachine;
        protected InputManager inputManager;

        public WallJumpState() { }
        public virtual void InitState(IComponentManager componentManager)
        {
            this.componentManager = componentManager;
            anim = componentManager.CharacterAnimation;
            movement = componentManager.CharacterMovement;
            stateMachine = componentManager.CharacterStateMachine;
            inputManager = componentManager.InputManager;
        }

        public virtual string Name()
        {
            return StateMachine.wallJump;
        }

        public virtual void OnInputDash() { }

        public virtual void OnInputTool() { }
        /// <summary>
        /// Non-virtual no-op, so hits cannot interrupt a wall jump in derived states.
        /// </summary>
        public void OnHit(int priority) { }

        public virtual void OnVictory(int direction)
        {
            if (direction == Direction.RIGHT)
            {
                OnInputMoveRight();
            }
            else if (direction == Direction.LEFT)
            {
                OnInputMoveLeft();
            }
            else
            {
                OnInputStopMove();
                // Unlike the wall slide, which moves the other way, this stops movement outright.
                movement.Stop();
            }
        }

        public virtual void OnHitClimbBlock() { }

        public virtual void ForceByTrampolines(Vector3 position, Vector2 force) { }
    }
}
