namespace SYTENEX.Combat
{
    /// <summary>
    /// The state logic of jump. Empty here; the hero's jump states override it.
    /// </summary>
    public partial class JumpState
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
    }
}
