/*
 * Defines the forced-jump state. It is registered under its own name but reuses the JumpFall
 * animation on entry. It ignores dash and tool input, skills, hits, victory and trampoline forces.
 * Like IdleState, it keeps both a skill manager and an input manager reference.
 */
namespace SYTENEX.Combat
{
    public partial class ForceJumpState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected ISkillManager skillManager;

        protected StateMachine stateMachine;
        protected InputManager inputManager;

        public ForceJumpState() { }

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
            // The state key is forceJump, but the animation started here is JumpFall, so the state
            // name and the playing animation differ while this state is active.
            anim.PlayAnimation(StateMachine.jumpFall, false);
        }

        public virtual string Name()
        {
            return StateMachine.forceJump;
        }

        public virtual void OnInputDash()
        {
        }

        /// <summary>
        /// Skills requested here are dropped without calling BeTriggered.
        /// </summary>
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
