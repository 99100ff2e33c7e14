namespace SYTENEX.Combat
{
    /// <summary>
    /// The state logic of the trampoline jump. Empty here; the hero's state overrides it.
    /// </summary>
    public partial class ForceJumpState
    {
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
    }
}
