/*
 * Wall-jump fall state whose enter, exit, update and input handlers all do nothing; only triggered
 * skills and victory signals have an effect. Subclasses can override the virtual handlers.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class WallJumpFallState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected StateMachine stateMachine;
        protected InputManager inputManager;

        public WallJumpFallState() { }
        public virtual void InitState(IComponentManager componentManager)
        {
            this.componentManager = componentManager;
            anim = componentManager.CharacterAnimation;
            movement = componentManager.CharacterMovement;
            stateMachine = componentManager.CharacterStateMachine;
            inputManager = componentManager.InputManager;
        }

        public virtual void EnterState()
        {
        }

        public virtual void ExitState()
        {
        }

        public virtual string Name()
        {
            return StateMachine.wallJumpFall;
        }

        /// <summary>
        /// Empty, so the state stays until another component changes it.
        /// </summary>
        public virtual void UpdateState(float dt)
        {
        }

        public virtual void OnInputMoveLeft()
        {
        }

        public virtual void OnInputMoveRight()
        {
        }

        public virtual void OnInputJump()
        {
        }

        public virtual void OnInputAttack()
        {
        }

        public virtual void OnInputDash() { }

        public virtual void OnInputStopMove()
        {
        }

        public virtual void OnTriggerSkill(ISkill skill)
        {
            // The skill still fires while falling, though attack input is ignored.
            skill.BeTriggered();
        }

        public virtual void OnInputTool() { }
        /// <summary>
        /// Not virtual, so hits stay ignored in derived states too.
        /// </summary>
        public void OnHit(int priority) { }

        /// <summary>
        /// The move handlers are empty here, so a left or right victory does nothing unless a
        /// subclass overrides them. Any other value stops movement.
        /// </summary>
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
                movement.Stop();
            }
        }

        public virtual void OnHitClimbBlock() { }

        public virtual void ForceByTrampolines(Vector3 position, Vector2 force) { }
    }
}
