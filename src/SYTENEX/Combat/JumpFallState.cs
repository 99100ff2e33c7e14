/*
 * Defines the falling part of a normal jump. In this class only InitState, OnTriggerSkill and
 * OnVictory have bodies. InitState caches the component references, requested skills fire straight
 * away, and victory goes through the state's own move or stop handlers. Entering, exiting,
 * updating and every input handler are empty virtual methods that subclasses may override.
 */
namespace SYTENEX.Combat
{
    public class JumpFallState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected StateMachine stateMachine;
        protected InputManager inputManager;

        public JumpFallState()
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
            return StateMachine.jumpFall;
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

        public virtual void OnInputAttack()
        {

        }

        public virtual void OnInputStopMove()
        {

        }

        public virtual void OnInputDash()
        {
        }

        public virtual void OnTriggerSkill(ISkill skill)
        {
            // Firing here lets a skill interrupt the fall. Whether it changes state is up to the
            // skill's BeTriggered.
            skill.BeTriggered();
        }

        public void OnHit(int priority)
        {
        }

        public virtual void OnInputTool()
        {
        }

        public virtual void OnVictory(int direction)
        {
            // OnInputMoveRight, OnInputMoveLeft and OnInputStopMove are empty in this class, so a
            // side direction has no effect by default. Only the last branch acts, through
            // movement.Stop.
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
