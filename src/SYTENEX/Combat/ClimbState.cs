/*
 * Defines the climb state. It plays the Climb animation on entry and ignores input, skills, hits,
 * victory and trampoline forces. A caller supplies the route as three transforms through
 * SetClimbPosition. ExitState drops the start and end references when the machine leaves the
 * state.
 */
namespace SYTENEX.Combat
{
    public class ClimbState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected ISkillManager skillManager;
        protected StateMachine stateMachine;
        protected InputManager inputManager;

        protected UnityEngine.Transform trans;
        protected UnityEngine.Transform climbStartPoint;
        protected UnityEngine.Transform climbMidPoint;
        protected UnityEngine.Transform climbEndPoint;
        

        public ClimbState() { }

        public virtual string Name()
        {
            return StateMachine.climb;
        }

        public virtual void InitState(IComponentManager componentManager)
        {
            this.componentManager = componentManager;

            anim = componentManager.CharacterAnimation;
            movement = componentManager.CharacterMovement;
            stateMachine = componentManager.CharacterStateMachine;
            inputManager = componentManager.InputManager;
            skillManager = componentManager.SkillManager;

            trans = componentManager.Transform;
        }

        public virtual void UpdateState(float dt)
        {
          
        }

        public virtual void EnterState()
        {
            anim.PlayAnimation(StateMachine.climb, true);
        }

        public virtual void ExitState()
        {
            // Start and end are cleared together. The midpoint keeps its last value until
            // SetClimbPosition overwrites it.
            climbStartPoint = climbEndPoint = null;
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

        public virtual void OnInputJump()
        {         
        }

        public virtual void OnInputAttack()
        {        
        }

        public virtual void OnInputTool()
        {
        }

        public virtual void OnInputStopMove()
        {
        }

        /// <summary>
        /// Skills requested while climbing are dropped. BeTriggered is never called here, unlike in
        /// most other states.
        /// </summary>
        public virtual void OnTriggerSkill(ISkill skill)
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

        /// <summary>
        /// Stores the three points as given. They stay until ExitState clears start and end, or
        /// until the next call replaces all three. EnterState does not read them, so calling this
        /// before or after entry gives the same result.
        /// </summary>
        public virtual void SetClimbPosition(UnityEngine.Transform climbStartPoint, UnityEngine.Transform climbMidPoint, UnityEngine.Transform climbEndPoint)
        {
            this.climbStartPoint = climbStartPoint;
            this.climbMidPoint = climbMidPoint;
            this.climbEndPoint = climbEndPoint;
        }

        public virtual void ForceByTrampolines(UnityEngine.Vector3 position, UnityEngine.Vector2 force)
        {
            
        }
    }
}
