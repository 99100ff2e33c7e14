/*
 * Defines the chase state. It holds the skill manager instead of the input manager, and it lets
 * any requested skill fire. Unlike the jump, dash and idle states, its victory handler ignores the
 * direction argument.
 */
namespace SYTENEX.Combat
{
    public partial class ChaseState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected StateMachine stateMachine;
        protected ISkillManager skillManager;

        public ChaseState() { }

        public virtual void InitState(IComponentManager componentManager)
        {
            this.componentManager = componentManager;

            anim = componentManager.CharacterAnimation;
            movement = componentManager.CharacterMovement;
            stateMachine = componentManager.CharacterStateMachine;
            skillManager = componentManager.SkillManager;
        }

        public virtual string Name()
        {
            return StateMachine.chase;
        }

        public virtual void OnTriggerSkill(ISkill skill)
        {
            skill.BeTriggered();
        }

        public virtual void OnInputDash()
        {
        }

        public void OnHit(int priority)
        {
        }

        public virtual void OnInputTool()
        {
        }

        public virtual void OnVictory(int direction)
        {
            // Movement is stopped before the switch, and the Victory animation is started after
            // ChangeState, so it comes after whatever the victory state's EnterState does.
            movement.Stop();
            stateMachine.ChangeState(StateMachine.victory);
            anim.PlayAnimation(StateMachine.victory, false);
        }

        public virtual void OnHitClimbBlock()
        {
            
        }

        public virtual void ForceByTrampolines(UnityEngine.Vector3 position, UnityEngine.Vector2 force)
        {
            
        }
    }
}
