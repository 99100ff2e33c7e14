/*
 * Defines the death state. Entering it zeroes movement speed, plays the Die animation and shows
 * the death effect. Each update checks whether that animation is nearly over, and then the
 * character's GameObject is deactivated. Every input, skill, hit, victory and trampoline callback
 * is ignored, so nothing leaves this state through its own handlers.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class DieState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected StateMachine stateMachine;

        public DieState() { }

        public virtual void InitState(IComponentManager componentManager)
        {
            this.componentManager = componentManager;

            anim = componentManager.CharacterAnimation;
            movement = componentManager.CharacterMovement;
            stateMachine = componentManager.CharacterStateMachine;
        }

        public virtual void EnterState()
        {
            // Both speed components are set to zero before the animation starts, so the character
            // stops in place as it dies.
            movement.MoveWithSpeed(0f, 0f);
            anim.PlayAnimation(StateMachine.die, false);
            componentManager.EffectController.ShowDieEffect();
        }
        public void ExitState()
        {
           
        }

        public string Name()
        {
            return StateMachine.die;
        }

        public void OnInputAttack()
        {
        }

        public void OnInputJump()
        {
        }

        public void OnInputMoveLeft()
        {
        }

        public void OnInputMoveRight()
        {
        }

        public virtual void OnInputDash()
        {
        }

        public void OnInputStopMove()
        {
        }

        public void OnTriggerSkill(ISkill skill)
        {
        }

        public virtual void OnInputTool()
        {
        }

        public virtual void UpdateState(float dt)
        {
            // This fires once the Die clip's time exceeds its length minus 0.1. For a length of
            // 1.5, that is any time above 1.4. The check repeats on every update while it holds,
            // and each time DisableOnDead deactivates the GameObject.
            if (anim.AnimTime(StateMachine.die) > anim.AnimTimeLength(StateMachine.die) - 0.1f)
            {
                componentManager.CharacterStateMachine.DisableOnDead();                                  
            }
        }
        public void OnHit(int priority)
        {
        }

        public virtual void OnVictory(int direction)
        {
           
        }

        public virtual void OnHitClimbBlock()
        {
            
        }

        public virtual void ForceByTrampolines(Vector3 position, Vector2 force)
        {
            
        }
    }
}
