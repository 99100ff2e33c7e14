/*
 * Defines the air-attack-fall state for the character state machine. InitState caches the
 * animation, movement, state machine and input references from the component manager, and the
 * other handlers react to events that StateMachine forwards to the current state. Skills fire as
 * soon as they are requested. On victory the character either turns toward the given side or ends
 * the dash and stops. Most other handlers here do nothing.
 */
namespace SYTENEX.Combat
{
    public partial class AirAttackFallState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected StateMachine stateMachine;
        protected InputManager inputManager;
        protected float dashDuration;

        public AirAttackFallState()
        {

        }

        public virtual void InitState(IComponentManager componentManager)
        {
            // StateMachine.DefineStates calls this right after storing the state, so these
            // references are set before any forwarded event reaches the state.
            this.componentManager = componentManager;

            anim = componentManager.CharacterAnimation;
            movement = componentManager.CharacterMovement;
            stateMachine = componentManager.CharacterStateMachine;
            inputManager = componentManager.InputManager;
        }

        public virtual string Name()
        {
            return StateMachine.airAttackFall;
        }

        public virtual void OnTriggerSkill(ISkill skill)
        {
            skill.BeTriggered();
        }

        public void OnHit(int priority)
        {
        }

        public virtual void OnFinishDash()
        {

        }
        public virtual void OnInputDash()
        {
        }

        public virtual void OnInputTool()
        {
        }

        public virtual void OnVictory(int direction)
        {
            // Direction.RIGHT and Direction.LEFT go through the same handlers as move input. Any
            // other value ends the dash hook, stops move input and halts the body.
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
                // OnInputStopMove followed by movement.Stop.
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
