/*
 * Base for component-based skill states. InitState caches the animation, movement, state machine
 * and input from the component manager. Tool, hit, dash, victory, climb-block and trampoline
 * events do nothing unless overridden.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public partial class SkillState : MonoBehaviour, IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected StateMachine stateMachine;
        protected InputManager inputManager;

        public SkillState() { }
        /// <summary>
        /// Call before use; the cached fields stay null until then.
        /// </summary>
        public virtual void InitState(IComponentManager componentManager)
        {
            this.componentManager = componentManager;
            anim = componentManager.CharacterAnimation;
            movement = componentManager.CharacterMovement;
            stateMachine = componentManager.CharacterStateMachine;
            inputManager = componentManager.InputManager;
        }

        public virtual void OnInputTool() { }
        public virtual void OnHit(int priority) { }

        public virtual void OnInputDash() { }

        public virtual void OnVictory(int direction) { }

        public virtual void OnHitClimbBlock() { }

        public virtual void ForceByTrampolines(Vector3 position, Vector2 force) { }
    }
}
