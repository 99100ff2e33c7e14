/*
 * Defines the dash state. InitState caches the animation, movement, state machine and input
 * references. Skills requested mid-dash fire immediately, and hits are ignored. On victory the
 * character either follows the move-input path toward the given side, or leaves the dash through
 * the OnFinishDash hook, stops move input and halts.
 */
namespace SYTENEX.Combat
{
    public partial class DashState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected StateMachine stateMachine;
        protected InputManager inputManager;
        protected float dashElapse;

        public DashState()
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
            return StateMachine.dash;
        }

        public virtual void OnTriggerSkill(ISkill skill)
        {
            skill.BeTriggered();
        }

        public virtual void OnInputTool()
        {
        }

        public void OnHit(int priority)
        {
        }

        public virtual void OnFinishDash()
        {

        }

        public virtual void OnVictory(int direction)
        {
            // Direction.RIGHT is tested before Direction.LEFT. Anything else takes the stopping
            // branch.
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
                // OnFinishDash is empty in this class, so by default this branch reduces to
                // OnInputStopMove followed by movement.Stop. A subclass override runs before both.
                OnFinishDash();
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
