/*
 * Holds the character in a looping toggle animation while ignoring movement, jump, attack and dash
 * input. It never leaves on its own, since UpdateState is empty. Triggered skills still fire and
 * hits still play the hit animation.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class ToggleState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected ISkillManager skillManager;
        protected StateMachine stateMachine;
        protected InputManager inputManager;

        public ToggleState() { }
        /// <summary>
        /// The cached references must be set here before EnterState plays the animation.
        /// </summary>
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
            // The loop flag is true, unlike the one-shot relax and revival clips, so the pose
            // repeats until another state takes over.
            anim.PlayAnimation(StateMachine.toggle, true, 1);
        }

        public virtual void ExitState() { }

        public virtual string Name() { return StateMachine.toggle; }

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

        public virtual void OnTriggerSkill(ISkill skill)
        {
            // Skills are passed through even though attack input is ignored.
            skill.BeTriggered();
        }
        public virtual void OnInputTool() { }
        public virtual void OnHit(int priority)
        {
            anim.PlayAnimation(CharacterAnimation.hit, false, 1);
        }

        public virtual void OnInputDash() { }

        /// <summary>
        /// Victory leaves the character toggling, unlike relax, which walks off.
        /// </summary>
        public virtual void OnVictory(int direction) { }

        public virtual void OnHitClimbBlock() { }

        public virtual void ForceByTrampolines(Vector3 position, Vector2 force) { }
    }
}
