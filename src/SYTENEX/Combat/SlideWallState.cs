/*
 * Shared part of the wall-slide state. InitState caches references, Name reports the slide-wall
 * key, and most events do nothing. A victory signal reuses the move handlers or, with no
 * direction, stops input and moves opposite the current direction.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public partial class SlideWallState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected StateMachine stateMachine;
        protected InputManager inputManager;

        public SlideWallState() { }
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
            return StateMachine.slideWall;
        }

        public virtual void OnTriggerSkill(ISkill skill) { }
        public virtual void OnInputTool() { }
        /// <summary>
        /// Not virtual, so derived states cannot override this hit no-op.
        /// </summary>
        public void OnHit(int priority) { }

        public virtual void OnInputDash() { }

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
                // Negates the current direction, so a character moving one way is sent the other.
                movement.MoveDirection(-movement.Direction);
            }
        }

        public virtual void OnHitClimbBlock() { }

        public virtual void ForceByTrampolines(Vector3 position, Vector2 force) { }
    }
}
