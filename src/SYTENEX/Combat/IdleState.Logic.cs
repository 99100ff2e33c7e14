namespace SYTENEX.Combat
{
    /// <summary>
    /// The state logic of idle. The handlers are empty here; each character's idle state
    /// overrides the ones it reacts to.
    /// </summary>
    public partial class IdleState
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
