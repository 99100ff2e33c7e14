/*
 * Builds the hero's state table and routes high-level game events to states. InitStates creates
 * one instance of each hero state, mostly hero-specific subclasses, including the base idle slot,
 * and registers each under its key. Spawn, intro and revival assign and enter their state directly
 * instead of going through ChangeState. Victory is first passed to the current state and then, 0.7
 * seconds later, the state machine switches to the victory state; after casting a skill the hero
 * falls or goes idle depending on whether it is airborne.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroStateMachine: StateMachine
    {
        protected IntroState      introState;
        protected RelaxState      relaxState;
        protected RevivalState    revivalState;
        protected MoveState       moveState;
        protected JumpState       jumpState;
        protected JumpFallState   jumpFallState;
        protected DoubleJumpState doubleJumpState;
        protected DoubleJumpFallState doubleJumpFallState;
        protected SlideWallState  slideWallState;
        protected DashState       dashState;
        protected HeroDashFallState   dashFallState;
        protected DieState        dieState;
        protected VictoryState    victoryState;
        protected ForceJumpState  forceJumpState;
        protected WallJumpFallState wallJumpFallState;

        protected override void InitStates()
        {
            // Runs the base setup first, then fills the idle slot with a hero idle state and
            // registers the other hero states.
            base.InitStates();
            introState        = new IntroState();
            victoryState      = new VictoryState();
            relaxState        = new RelaxState();
            revivalState      = new RevivalState();
            idleState         = new HeroIdleState();
            moveState         = new HeroMoveState();
            jumpState         = new HeroJumpState();
            jumpFallState     = new HeroJumpFallState();
            doubleJumpState   = new HeroDoubleJumpState();
            doubleJumpFallState = new HeroDoubleJumpFallState();
            slideWallState    = new HeroSlideWallState();
            dashState         = new HeroDashState();
            dashFallState     = new HeroDashFallState();
            dieState          = new HeroDieState();
            forceJumpState    = new HeroAnimatorForceJumpState();
            wallJumpFallState = new HeroAnimatorWallJumpFallState();

            // Each key is paired with the instance built above; string keys such as idle or
            // jumpFall are what skills pass to ChangeState.
            DefineStates(intro       ,introState);
            DefineStates(victory     ,victoryState);
            DefineStates(relax       ,relaxState);
            DefineStates(revival     ,revivalState);
            DefineStates(idle        ,idleState);
            DefineStates(move        ,moveState);
            DefineStates(jump        ,jumpState);
            DefineStates(jumpFall    ,jumpFallState);
            DefineStates(doubleJump  ,doubleJumpState);
            DefineStates(doubleJumpFall, doubleJumpFallState);
            DefineStates(slideWall   ,slideWallState);
            DefineStates(dash        ,dashState);
            DefineStates(dashFall    ,dashFallState);
            DefineStates(die         ,dieState);
            DefineStates(forceJump   ,forceJumpState);
            DefineStates(wallJumpFall,wallJumpFallState);
        }

        private void OnGameOver(bool isPlayerSuccess)
        {
            // A loss changes nothing here; only a win moves to the victory state.
            if (isPlayerSuccess)
            {
                ChangeState(victory);
            }
        }

        protected override void OnInputAttack()
        {
            // Attack input goes to the current state without any filtering at this level.
            currentState.OnInputAttack();
        }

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

        public override void OnSpawn()
        {
            // The current state is set and entered directly rather than through ChangeState.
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

        public override void OnVictory(int direction)
        {
            // The current state reacts first; the victory state follows after a 0.7 s delay.
            currentState.OnVictory(direction);
            // The string must match TriggerVictoryAnimation exactly, because Unity's Invoke looks
            // the method up by name.
            Invoke("TriggerVictoryAnimation", 0.7f);
        }

        private void TriggerVictoryAnimation()
        {
            ChangeState(victory);
        }

        /// <summary>
        /// Exposed in the Unity inspector's context menu so idle can be forced by hand in the
        /// editor.
        /// </summary>
        [ContextMenu("Force To Idle State")]
        public void ForceToIdleState()
        {
            ChangeState(idle);
        }
    }
}
