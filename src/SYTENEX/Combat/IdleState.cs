/*
 * Defines the idle state. Entering it plays the Idle animation, requested skills fire at once, and
 * a hit plays the hit animation without leaving the state. On victory it either follows the
 * move-input path toward a side, or switches to the victory state and plays the Victory animation.
 * StateMachine returns here after a skill finishes casting and on Reborn.
 */
namespace SYTENEX.Combat
{
    public partial class IdleState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected ISkillManager skillManager;

        protected StateMachine stateMachine;
        protected InputManager inputManager;

        public IdleState() { }

        public virtual void InitState(IComponentManager componentManager)
        {
            this.componentManager = componentManager;

            anim = componentManager.CharacterAnimation;
            movement = componentManager.CharacterMovement;
            stateMachine = componentManager.CharacterStateMachine;
            inputManager = componentManager.InputManager;
            skillManager = componentManager.SkillManager;
        }

        public virtual void EnterState()
        {
            anim.PlayAnimation(StateMachine.idle, true);
        }

        public virtual string Name()
        {
            return StateMachine.idle;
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

        public virtual void OnHit(int priority)
        {
            // Unlike the other states' OnHit handlers, this one reacts to a hit. Priority is not
            // read, so every hit plays the same animation and the current state stays Idle.
            anim.PlayAnimation(CharacterAnimation.hit, false); 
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
                // Switching first means the explicit Victory animation call comes after the
                // victory state's EnterState.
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
