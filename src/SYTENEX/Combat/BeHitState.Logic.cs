namespace SYTENEX.Combat
{
    /// <summary>
    /// The state logic of a hit reaction: the character stops, plays the hit clip and ignores
    /// input and skills until the clip is nearly over, then goes back to idle.
    /// </summary>
    public partial class BeHitState
    {
        public virtual void EnterState()
        {
            movement.Stop();
            anim.PlayAnimation(StateMachine.beHit, false);
        }

        public virtual void ExitState()
        {
        }

        public virtual void UpdateState(float dt)
        {
            // Same 0.1 second margin as the intro and die states.
            if (anim.AnimTime(StateMachine.beHit) >= anim.AnimTimeLength(StateMachine.beHit) - 0.1f)
            {
                stateMachine.ChangeState(StateMachine.idle);
            }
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
        }
    }
}
