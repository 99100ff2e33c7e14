/*
 * Defines the rising part of a jump. InitState caches the animation, movement, state machine and
 * input references. Requested skills fire immediately, and hits, dash and tool input are ignored.
 * On victory the character follows the move-input path for a side; for any other direction value
 * it stops move input and halts the body.
 */
namespace SYTENEX.Combat
{
    public partial class JumpState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected StateMachine stateMachine;
        protected InputManager inputManager;

        public JumpState()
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
            return StateMachine.jump;
        }

        public virtual void OnInputDash()
        {
        }

        public virtual void OnTriggerSkill(ISkill skill)
        {
            skill.BeTriggered();
        }

        public virtual void OnInputTool()
        {
        }

        /// <summary>
        /// This method is not virtual, unlike the neighboring handlers, so a subclass cannot give
        /// this state hit behavior by overriding it.
        /// </summary>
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
