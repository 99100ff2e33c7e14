/*
 * Builds the boss state set on top of the enemy base. After base.InitStates it registers boss idle
 * and move states, a plain die state and a MosquitoChaseState for chasing. Any finished cast
 * returns to idle.
 */
namespace SYTENEX.Combat
{
    public class Boss2StateMachine : EnemyStateMachine
    {
        protected MoveState moveState;
        protected DieState dieState;
        protected ChaseState chaseState;

        protected override void InitStates()
        {
            base.InitStates();
            idleState = new Boss2IdleState();
            moveState = new Boss2MoveState();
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
