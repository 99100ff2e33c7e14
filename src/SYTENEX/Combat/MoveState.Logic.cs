namespace SYTENEX.Combat
{
    /// <summary>
    /// The state logic of move. Empty here; each character's move state drives the motion.
    /// </summary>
    public partial class MoveState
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

        public virtual void OnInputStopMove()
        {
        }
    }
}
