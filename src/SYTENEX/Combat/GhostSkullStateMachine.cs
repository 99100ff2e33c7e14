/*
 * State machine for the ghost skull. After the base states, it registers the mosquito idle and
 * move states, a plain die state and its own chase state under the shared state keys. Finishing a
 * skill always returns it to idle.
 */
namespace SYTENEX.Combat
{
    public class GhostSkullStateMachine : EnemyStateMachine
    {
        protected MoveState moveState;

        protected DieState dieState;

        protected ChaseState chaseState;

        protected override void InitStates()
        {
            base.InitStates();
            idleState = new MosquitoIdleState();
            moveState = new MosquitoMoveState();
            dieState = new DieState();
            chaseState = new GhostSkullChaseState();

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
