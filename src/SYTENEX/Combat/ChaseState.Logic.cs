namespace SYTENEX.Combat
{
    /// <summary>
    /// The state logic of chase. Empty here; each enemy's chase state moves it toward the target.
    /// </summary>
    public partial class ChaseState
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
