/*
 * Builds the mosquito's idle, move, die and chase states, using mosquito-specific idle, move and
 * chase classes. It returns to idle each time a skill finishes casting.
 */
namespace SYTENEX.Combat
{
    public class MosquitoStateMachine : EnemyStateMachine
    {
        protected MoveState moveState;
        protected DieState dieState;
        protected ChaseState chaseState;

        public MosquitoStateMachine() : base() { }

        /// <summary>
        /// base.InitStates runs first, then each state is registered under its name.
        /// </summary>
        protected override void InitStates()
        {
            base.InitStates();
            idleState = new MosquitoIdleState();
            moveState = new MosquitoMoveState();
            dieState = new DieState();
            chaseState = new MosquitoChaseState();

            DefineStates(idle, idleState);
            DefineStates(move, moveState);
            DefineStates(die, dieState);
            DefineStates(chase, chaseState);
        }

        public override void OnFinishCastingSkill()
        {
            ChangeState(idle);
        }
    }
}
