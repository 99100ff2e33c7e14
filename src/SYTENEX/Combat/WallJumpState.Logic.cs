/*
 * Handlers for the wall jump state that do nothing on entry, exit, update, or movement, jump and
 * attack input; a skill that arrives while in this state is triggered at once.
 */
namespace SYTENEX.Combat
{
    /// <summary>
    /// The state logic of the wall jump. Like WallJumpFallState, only skills act here.
    /// </summary>
    public partial class WallJumpState
    {
        public virtual void EnterState()
        {
        }

        public virtual void ExitState()
        {
        }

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
            // This state checks no condition of its own before it triggers the skill.
            skill.BeTriggered();
        }
    }
}
