/*
 * Defines the falling phase after a double jump. Only InitState, OnTriggerSkill and OnVictory have
 * bodies here. InitState caches the component references, requested skills fire at once, and
 * victory reuses this state's own move and stop handlers. Entering, exiting, updating and every
 * input handler are empty virtual methods that subclasses may override.
 */
namespace SYTENEX.Combat
{
    public class DoubleJumpFallState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected StateMachine stateMachine;
        protected InputManager inputManager;

        public DoubleJumpFallState()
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

        public virtual void EnterState()
        {

        }

        public virtual void ExitState()
        {

        }

        public virtual string Name()
        {
            return StateMachine.doubleJumpFall;
        }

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

        public virtual void OnInputDash()
        {
        }

        public virtual void OnInputAttack()
        {

        }

        public virtual void OnInputStopMove()
        {

        }

        public virtual void OnTriggerSkill(ISkill skill)
        {
            // The skill itself decides what happens. This state only allows it, whereas ClimbState
            // and ForceJumpState drop the request.
            skill.BeTriggered();
        }

        public virtual void OnInputTool()
        {
        }

        public void OnHit(int priority)
        {
        }

        public virtual void OnVictory(int direction)
        {
            // Side directions land in the matching move handler, which is empty in this class. Any
            // other value calls the equally empty OnInputStopMove and then movement.Stop, so by
            // default only that last branch has an effect.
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
