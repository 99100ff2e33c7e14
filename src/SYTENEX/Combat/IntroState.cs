/*
 * Defines the opening state. It plays the Intro animation once on entry and, near the animation's
 * end, hands control to the move or idle state. UpdateState polls the input manager instead of
 * using the input callbacks, which are all empty here. A press during the intro therefore only
 * matters if it is still held when the animation ends. Skills, hits, victory and trampoline forces
 * are ignored for the same span.
 */
namespace SYTENEX.Combat
{
    public class IntroState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected StateMachine stateMachine;
        protected InputManager inputManager;
        /// <summary>
        /// This field is the concrete CharacterMovement type, unlike the IMovement field used by
        /// the other states.
        /// </summary>
        protected CharacterMovement movement;

        public IntroState() 
        {
        }

        public void InitState(IComponentManager componentManager)
        {
            this.componentManager = componentManager;

            anim = componentManager.CharacterAnimation;
            stateMachine = componentManager.CharacterStateMachine;
            inputManager = componentManager.InputManager;
            movement = componentManager.CharacterMovement;
        }

        public virtual void UpdateState(float dt)
        {
            // The switch happens once Intro's time reaches its length minus 0.1. With a length of
            // 2.0, that is from 1.9 onward. The comparison is >=, while DieState uses >.
            if (anim.AnimTime(StateMachine.intro) >= anim.AnimTimeLength(StateMachine.intro) - 0.1f)
            {
                // Right is checked first, so holding both directions starts moving right.
                if (inputManager.IsInputRight)
                {
                    // In both move branches the Move animation starts before ChangeState, and the
                    // facing is set after it.
                    anim.PlayAnimation(StateMachine.move, false);
                    stateMachine.ChangeState(StateMachine.move);
                    movement.SetDirection(Direction.RIGHT, true);                   
                }
                else if (inputManager.IsInputLeft)
                {
                    anim.PlayAnimation(StateMachine.move, false);
                    stateMachine.ChangeState(StateMachine.move);
                    movement.SetDirection(Direction.LEFT, true);
                }
                else
                {
                    // ChangeState comes first here, so IdleState.EnterState plays Idle with true
                    // before the next line plays it again with false.
                    stateMachine.ChangeState(StateMachine.idle);
                    anim.PlayAnimation(StateMachine.idle, false);
                }
            }
        }

        public virtual void EnterState()
        {
            anim.PlayAnimation(StateMachine.intro, false);
        }

        public void ExitState()
        {
            
        }

        public virtual string Name()
        {
            return StateMachine.intro;
        }

        public virtual void OnInputAttack()
        {
        }

        public virtual void OnInputJump()
        {
        }

        public virtual void OnInputMoveLeft()
        {
        }

        public virtual void OnInputMoveRight()
        {
        }

        public virtual void OnInputDash()
        {
        }

        public virtual void OnInputStopMove()
        {
        }

        public virtual void OnTriggerSkill(ISkill skill)
        {
        }

        public virtual void OnInputTool()
        {
        }

        public virtual void OnHit(int priority)
        {
        }

        public virtual void OnVictory(int direction)
        {
        }

        public virtual void OnHitClimbBlock()
        {
           
        }

        public virtual void ForceByTrampolines(UnityEngine.Vector3 position, UnityEngine.Vector2 force)
        {
            
        }
    }
}
