namespace SYTENEX.Combat
{
    /// <summary>
    /// The entry points the character's manager calls (spawn, intro, revival, victory) and the
    /// dash command.
    /// </summary>
    public partial class StateMachine
    {
        /// <summary>
        /// Runs on every Ready of the character (hooked in InitAwake): the machine starts over in
        /// idle. Subclasses choose when the first state is entered.
        /// </summary>
        public virtual void OnSpawn()
        {
            currentState = idleState;
            EnterStateOnSpawn();
        }

        /// <summary>
        /// A character without an intro stays in the state OnSpawn gave it.
        /// </summary>
        public virtual void OnIntro()
        {
        }

        /// <summary>
        /// A character without a revival clip stays in the state OnSpawn gave it.
        /// </summary>
        public virtual void OnRevival()
        {
        }

        /// <summary>
        /// direction: 1 walks off to the right, -1 to the left, anything else celebrates in place;
        /// the current state decides how.
        /// </summary>
        public virtual void OnVictory(int direction)
        {
            currentState.OnVictory(direction);
        }

        protected virtual void OnInputDash()
        {
            currentState.OnInputDash();
        }
    }
}
