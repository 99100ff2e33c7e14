/*
 * Defines the be-hit state. InitState caches the character's animation, movement, state machine
 * and input references, and the other handlers respond to events forwarded by StateMachine. Hits
 * that arrive while already in this state are ignored. On victory the character either takes the
 * move-input path toward the given side or switches to the victory state and plays its animation.
 */
namespace SYTENEX.Combat
{
    public partial class BeHitState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected StateMachine stateMachine;
        protected InputManager inputManager;
        protected float beHitDuration;

        public BeHitState()
        {

        }

        public void InitState(IComponentManager componentManager)
        {
            this.componentManager = componentManager;

            anim = componentManager.CharacterAnimation;
            movement = componentManager.CharacterMovement;
            stateMachine = componentManager.CharacterStateMachine;
            inputManager = componentManager.InputManager;
        }

        public string Name()
        {
            return StateMachine.beHit;
        }

        public virtual void OnHit(int priority)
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
            // Any value other than the two side constants ends in the victory state.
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
                // ChangeState runs first, so the victory state's EnterState happens before this
                // explicit Victory animation call.
                stateMachine.ChangeState(StateMachine.victory);
                anim.PlayAnimation(StateMachine.victory, false);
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
