/*
 * Ends a level by walking the character to the right once it is on the ground. All input, skills,
 * hits and further victory signals are ignored. EnterState does nothing, so the walk starts from
 * UpdateState on the first grounded frame.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class VictoryState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected StateMachine stateMachine;
        protected InputManager inputManager;
        protected CharacterMovement movement;
        /// <summary>
        /// Latch set on the first grounded update and not reset by EnterState, so the walk-off
        /// starts at most once for each instance.
        /// </summary>
        bool isActiveAction;

        public VictoryState()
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
            // Waiting for the ground keeps a mid-air victory from starting the walk until landing.
            if (movement.IsInTheAir == false)
            {
                if (isActiveAction == false)
                {
                    isActiveAction = true;
                    // Always right, whichever way the character faced.
                    movement.SetDirection(Direction.RIGHT, true);
                    movement.MoveForward();
                    anim.PlayAnimation(StateMachine.move, false, 1);
                }
            }
        }

        public virtual void EnterState()
        {
        }

        public void ExitState() { }

        public string Name()
        {
            return StateMachine.victory;
        }

        public void OnInputAttack() { }

        public void OnInputJump() { }
        
        public virtual void OnInputDash() { }

        public void OnInputMoveLeft() { }

        public void OnInputMoveRight() { }

        public void OnInputStopMove() { }

        public void OnTriggerSkill(ISkill skill) { }
        public virtual void OnInputTool() { }
        public virtual void OnHit(int priority) { }

        public virtual void OnVictory(int direction) { }

        public virtual void OnHitClimbBlock() { }

        public virtual void ForceByTrampolines(Vector3 position, Vector2 force) { }
    }
}
