/*
 * Defines only idle and die states for the sniper and returns to idle after each cast. ChangeState
 * exits the current state, takes the named one from definedState and enters it.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class SniperStateMachine : EnemyStateMachine
    {
        protected DieState dieState;

        public SniperStateMachine() : base() { }

        protected override void InitStates()
        {
            base.InitStates();
            idleState = new SniperIdleState();
            dieState = new DieState();

            DefineStates(idle, idleState);
            DefineStates(die, dieState);
        }

        public override void ChangeState(string name)
        {
            currentState.ExitState();
            currentState = definedState[name];
            currentState.EnterState();
        }

        public override void OnFinishCastingSkill()
        {
            ChangeState(idle);
        }
    }
}
