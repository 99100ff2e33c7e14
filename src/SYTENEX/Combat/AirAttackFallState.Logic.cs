namespace SYTENEX.Combat
{
    /// <summary>
    /// The state logic of the fall after an air attack. Empty here; the hero's state overrides it.
    /// </summary>
    public partial class AirAttackFallState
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
