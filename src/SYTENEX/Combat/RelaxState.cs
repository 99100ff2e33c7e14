/*
 * Plays the relax animation once and hands back to idle just before it ends, while input can cut
 * it short. Move input switches to the move state and sets the facing, jump switches to jump and
 * jumps, and attack goes to the state machine. A victory signal walks the character left or right
 * or stops it. Hits only play the hit animation without leaving the state.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class RelaxState : IState
    {
        protected IComponentManager componentManager;
        protected IAnimation anim;
        protected IMovement movement;
        protected ISkillManager skillManager;
        protected StateMachine stateMachine;
        protected InputManager inputManager;

        public RelaxState() { }

        /// <summary>
        /// Must run before any other member, since every handler reads the references cached here.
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
        public virtual void UpdateState(float dt) 
        {
            // Leaves 0.1 before the clip length: with a length of 1.5, the switch happens once the
            // time passes 1.4.
            if (anim.AnimTime(StateMachine.relax) > anim.AnimTimeLength(StateMachine.relax) - 0.1f)
            {
                stateMachine.ChangeState(StateMachine.idle);
                anim.PlayAnimation(StateMachine.idle, false, 1);
                return;
            }
        }

        public virtual void EnterState() 
        {
            anim.PlayAnimation(StateMachine.relax, false, 1);
        }

        public virtual void ExitState() { }

        public virtual void OnInputMoveLeft()
        {
            anim.PlayAnimation(StateMachine.move, false, 1);
            stateMachine.ChangeState(StateMachine.move);
            movement.SetDirection(Direction.LEFT, true);
        }

        public virtual void OnInputMoveRight()
        {
            anim.PlayAnimation(StateMachine.move, false, 1);
            stateMachine.ChangeState(StateMachine.move);
            movement.SetDirection(Direction.RIGHT, true);
        }

        public virtual void OnInputJump()
        {
            anim.PlayAnimation(StateMachine.jump, false, 1);
            stateMachine.ChangeState(StateMachine.jump);
            movement.Jump();
        }

        public virtual void OnInputStopMove() { }
        public virtual void OnInputAttack() 
        {
            stateMachine.Attack();
        }

        public string Name()
        {
            return StateMachine.relax;
        }

        public virtual void OnInputDash() { }
        public void OnTriggerSkill(ISkill skill)
        {
            skill.BeTriggered();
        }

        /// <summary>
        /// The hit animation plays without a state change, so the state stays relax.
        /// </summary>
        public virtual void OnHit(int priority)
        {
            anim.PlayAnimation(CharacterAnimation.hit, false, 1);
        }
        public virtual void OnInputTool() { }

        /// <summary>
        /// Right and left reuse the move-input handlers. Any other value stops input handling and
        /// halts movement.
        /// </summary>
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
                movement.Stop();
            }
        }

        public virtual void OnHitClimbBlock() { }

        public virtual void ForceByTrampolines(Vector3 position, Vector2 force) { }
    }
}
