/*
 * Builds the hero's state machine: InitStates creates one instance of each hero state and
 * registers it under the name constants from StateMachine, and ChangeState swaps states by name,
 * calling ExitState on the old one and EnterState on the new. Input, skill-finish and victory
 * events are forwarded to the current state or mapped to a state change. Spawn, intro and revival
 * jump straight into their states. Climb blocks arrive through a static gameplay event subscribed
 * in OnStart and removed in OnDestroy.
 */
using System.Collections.Generic;

using UnityEngine;

using SYTENEX.Utilities;
using SYTENEX.Gameplay;

namespace SYTENEX.Combat
{
    public class HeroAnimatorStateMachine : StateMachine
    {
        #region FIELD
        protected IntroState introState;
        protected RelaxState relaxState;
        protected RevivalState revivalState;
        protected MoveState moveState;
        protected JumpState jumpState;
        protected JumpFallState jumpFallState;
        protected DoubleJumpState doubleJumpState;
        protected DoubleJumpFallState doubleJumpFallState;
        protected SlideWallState slideWallState;
        protected DashState dashState;
        protected HeroDashFallState dashFallState;
        protected DieState dieState;
        protected VictoryState victoryState;
        protected AirAttackFallState airAttackFallState;
        protected ToggleState toggleState;
        protected WallJumpState wallJumpState;
        protected ClimbState climbState;
        protected ForceJumpState forceJumpState;
        protected WallJumpFallState wallJumpFallState;
        #endregion

        #region PROPERTIES
        public bool isLog;
        #endregion

        #region PUBLIC FIELD
        public List<string> StatesList;

        #endregion

        #region Method
        protected override void InitStates()
        {
            // Every state object is created before DefineStates registers it, and every name later
            // passed to ChangeState must be registered here, since ChangeState looks it up
            // directly; idleState comes from the base class.
            base.InitStates();
            introState = new HeroAnimatorIntroState();
            idleState = new HeroAnimatorIdleState();
            moveState = new HeroAnimatorMoveState();
            jumpState = new HeroAnimatorJumpState();
            doubleJumpState = new HeroAnimatorDoubleJumpState();
            jumpFallState = new HeroAnimatorJumpFallState();
            doubleJumpFallState = new HeroAnimatorDoubleJumpFallState();
            dashState = new HeroAnimatorDashState();
            dashFallState = new HeroAnimatorDashFallState();
            slideWallState = new HeroAnimatorSlideWallState();
            victoryState = new HeroAnimatorVictoryState();
            relaxState = new HeroAnimatorRelaxState();
            revivalState = new HeroAnimatorRevivalState();
            dieState = new HeroAnimatorDieState();
            airAttackFallState = new HeroAnimatorAirAttackFallState();
            toggleState = new HeroAnimatorToggleState();
            wallJumpState = new HeroAnimatorWallJumpState();
            climbState = new HeroAnimatorClimbState();
            forceJumpState = new HeroAnimatorForceJumpState();
            wallJumpFallState = new HeroAnimatorWallJumpFallState();

            DefineStates(intro, introState);
            DefineStates(victory, victoryState);
            DefineStates(relax, relaxState);

            DefineStates(revival, revivalState);
            DefineStates(idle, idleState);
            DefineStates(move, moveState);
            DefineStates(jump, jumpState);
            DefineStates(jumpFall, jumpFallState);
            DefineStates(doubleJump, doubleJumpState);
            DefineStates(doubleJumpFall, doubleJumpFallState);
            DefineStates(slideWall, slideWallState);
            DefineStates(dash, dashState);
            DefineStates(dashFall, dashFallState);
            DefineStates(die, dieState);
            DefineStates(airAttackFall, airAttackFallState);
            DefineStates(toggle, toggleState);
            DefineStates(wallJump, wallJumpState);
            DefineStates(climb, climbState);
            DefineStates(forceJump, forceJumpState);
            DefineStates(wallJumpFall, wallJumpFallState);
        }

        /// <summary>
        /// Only a successful finish moves to victory; on failure the current state is left
        /// unchanged.
        /// </summary>
        void OnGameOver(bool isPlayerSuccess)
        {
            if (isPlayerSuccess)
            {
                ChangeState(victory);
            }
        }

        protected override void OnInputAttack()
        {
            currentState.OnInputAttack();
        }

        /// <summary>
        /// Chooses the state after a skill by position alone: airborne returns to jump-fall,
        /// grounded to idle.
        /// </summary>
        public override void OnFinishCastingSkill()
        {
            if (movement.IsInTheAir)
            {
                ChangeState(jumpFall);
            }
            else
            {
                ChangeState(idle);
            }
        }

        /// <summary>
        /// Sets the current state directly without ExitState on the previous one, so only the new
        /// state's EnterState runs; OnIntro and OnRevival work the same way.
        /// </summary>
        public override void OnSpawn()
        {
            currentState = idleState;
            currentState.EnterState();
        }

        public override void OnIntro()
        {
            currentState = introState;
            currentState.EnterState();
        }

        public override void OnRevival()
        {
            currentState = revivalState;
            currentState.EnterState();
        }

        public override void OnStart()
        {
            // The static event outlives the hero; OnDestroy unsubscribes.
            GameplayController.onPlayerHitClimbBlock += OnPlayerHitClimbBlock;
        }

        void OnDestroy()
        {
            GameplayController.onPlayerHitClimbBlock -= OnPlayerHitClimbBlock;
        }

        protected virtual void OnPlayerHitClimbBlock(IImpactableObject hitPlayer, Transform climbStartPoint, Transform climbMidPoint, Transform climbEndPoint)
        {
            // Climbing starts only when the hero faces the end point: hero at x 2, end at x 5
            // gives Sign(3) = 1, so a hero facing right (1) climbs and one facing left (-1)
            // ignores the block. Mathf.Sign returns 1 for 0, so an end point at the same x counts
            // as rightward.
            if (movement.Direction == Mathf.Sign(climbEndPoint.position.x - componentManager.Transform.position.x))
            {
                // The climb points are stored before notifying the current state, so a state that
                // changes to climb finds them already set.
                climbState.SetClimbPosition(climbStartPoint, climbMidPoint, climbEndPoint);
                currentState.OnHitClimbBlock();
            }
        }

        public override void OnVictory(int direction)
        {
            currentState.OnVictory(direction);
        }

        void TriggerVictoryAnimation()
        {
            ChangeState(victory);
        }

        [ContextMenu("Force To Idle State")]
        public void ForceToIdleState()
        {
            ChangeState(idle);
        }


        public override void ChangeState(string name)
        {
            // ExitState of the old state always runs before EnterState of the new one; the name
            // must have been registered in InitStates for the lookup to succeed.
            currentState.ExitState();
            currentState = definedState[name];
            currentState.EnterState();
        }

        protected override void OnInputDash()
        {
            // Dash input reaches the current state only while movement reports a dash available;
            // otherwise it is dropped.
            if (movement.IsDashAvailable)
            {
                currentState.OnInputDash();
            }

        }


        #endregion
    }
}
