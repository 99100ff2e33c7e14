namespace SYTENEX.Combat
{
    /// <summary>
    /// The state logic of dash. Empty here; the hero's dash states time the dash and end it
    /// through OnFinishDash.
    /// </summary>
    public partial class DashState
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

        public virtual void OnInputDash()
        {
        }

        public virtual void OnInputStopMove()
        {
        }
    }
}
