/*
 * Defines the double-jump state. InitState caches the animation, movement, state machine and input
 * references. Requested skills fire immediately, and hits, dash and tool input are ignored. On
 * victory the character goes through the move-input path for a given side; for any other value it
 * stops move input and halts the body.
 */
namespace SYTENEX.Combat
{
    public partial class DoubleJumpState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected StateMachine stateMachine;
        protected InputManager inputManager;

        public DoubleJumpState()
        {

        }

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
            return StateMachine.doubleJump;
        }

        public virtual void OnInputDash()
        {
        }

        public virtual void OnInputTool()
        {
        }
        public virtual void OnTriggerSkill(ISkill skill)
        {
            skill.BeTriggered();
        }

        public void OnHit(int priority)
        {
        }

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
                // OnInputStopMove runs before movement.Stop, so the state's own stop handling
                // happens before the physical halt.
                OnInputStopMove();
                movement.Stop();
            }
        }

        public virtual void OnHitClimbBlock()
        {
            
        }

        public virtual void ForceByTrampolines(UnityEngine.Vector3 position, UnityEngine.Vector2 force)
        {
            
        }
    }
}
