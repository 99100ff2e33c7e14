/*
 * Defines the walking state. An attack input is passed back to the state machine, which triggers
 * the first registered attack, and requested skills fire immediately. The state holds the skill
 * manager instead of the input manager. On victory without a side it stops move input and plays
 * the Victory animation without calling ChangeState itself, unlike IdleState, which switches to
 * the victory state.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public partial class MoveState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected ISkillManager skillManager;
        protected StateMachine stateMachine;

        public MoveState() { }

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
            return StateMachine.move;
        }

        public virtual void OnInputAttack()
        {
            // StateMachine.Attack fires characterAttacks[0], so at least one non-darts attack must
            // have been defined through DefineAttacks.
            stateMachine.Attack();            
        }

        public virtual void OnInputDash()
        {
        }

        public virtual void OnInputTool()
        {
        }

        public virtual void OnTriggerSkill(ISkill skill)
        {
            skill.BeTriggered();
        }

        public void OnHit(int priority)
        {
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
                OnInputStopMove();
                anim.PlayAnimation(StateMachine.victory, false);
            }
        }

        public virtual void OnHitClimbBlock()
        {
               
        }

        public virtual void ForceByTrampolines(Vector3 position, Vector2 force)
        {
            
        }
    }
}
