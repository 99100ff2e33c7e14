/*
 * Registers the samurai's idle, move, die and chase states using EnemyIdleState, EnemyMoveState
 * and EnemyChaseState. It sends the samurai back to idle whenever a skill finishes casting.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class SamuraiStateMachine : EnemyStateMachine
    {
        protected MoveState moveState;
        protected DieState dieState;
        protected ChaseState chaseState;

        public SamuraiStateMachine() : base() { }

        protected override void InitStates()
        {
            base.InitStates();
            idleState = new EnemyIdleState();
            moveState = new EnemyMoveState();
            dieState = new DieState();
            chaseState = new EnemyChaseState();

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
