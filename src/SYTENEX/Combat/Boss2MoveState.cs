/*
 * Wander state that walks for a random 2 to 3 seconds, then stops and goes to idle. Hitting a wall
 * ends the walk at once and takes priority over chasing a seen opponent.
 */
using UnityEngine;

namespace SYTENEX.Combat 
{ 
    public class Boss2MoveState : MoveState
    {
        protected float timeState;
        protected float maxTimeState = 3;
        public override void UpdateState(float dt)
        {
            timeState += dt;

            if (timeState > maxTimeState || movement.IsHitWall)
            {
                ChangeToIdleState();
            }
            else if(skillManager.IsOpponentInTheSight)
            {
                ChangeToChaseState();
            }
        }

        public override void EnterState()
        {
            timeState = 0;
            maxTimeState = Random.Range(2f, 3f);
            movement.ChangeSpeed("WalkSpeed");
            // Re-applies the current direction with the flag set, after switching to the speed
            // named WalkSpeed.
            movement.SetDirection(movement.Direction, true);
        }

        public override void ExitState()
        {
            
        }

        void ChangeToIdleState()
        {
            movement.Stop();
            stateMachine.ChangeState(StateMachine.idle);
        }

        void ChangeToChaseState()
        {
            movement.FaceToTarget(skillManager.CurrentTarget.Components.Transform);
            // This path plays the walk animation, whereas the idle state's chase path plays move.
            anim.PlayAnimation(CharacterAnimation.walk, true);
            stateMachine.ChangeState(StateMachine.chase);
            movement.MoveForward();
        }
    }
}
