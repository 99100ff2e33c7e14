/*
 * Walks an enemy at walk speed for a random two to three seconds and then returns it to idle; a
 * wall, a hole or a sighted target ends the walk sooner. The stop checks run before the sight
 * check, so a blocked enemy goes idle even with its target in view.
 */
using SYTENEX;
using UnityEngine;
using SYTENEX.Combat.Events;

namespace SYTENEX.Combat
{
    public class EnemyMoveState : MoveState
    {
        protected float timeState = 0f;
        protected float maxTimeState = 3f;
       

        public EnemyMoveState() : base() { }

        public override void UpdateState(float dt)
        {
            timeState += dt;
            if (timeState > maxTimeState ||
                movement.IsHitWall ||
                movement.IsStandByHole)
            {
                ChangeToIdleState();
                return;
            }

            if (skillManager.IsOpponentInTheSight)
            {
                ChangeToChaseState();
                return;
            }
        }

        public override void EnterState()
        {
            timeState = 0f;
            // For example, a roll of 2.4 ends the walk once the summed frame times pass 2.4
            // seconds.
            maxTimeState = Random.Range(2.0f, 3.0f);

            movement.ChangeSpeed("WalkSpeed");
        }

        public override void ExitState() { }

        private void ChangeToIdleState()
        {
            movement.Stop();
            stateMachine.ChangeState(StateMachine.idle);
        }

        private void ChangeToChaseState()
        {
            movement.FaceToTarget(skillManager.CurrentTarget.Components.Transform);
            anim.PlayAnimation(CharacterAnimation.walk, true);
            stateMachine.ChangeState(StateMachine.chase);
            movement.MoveForward();
        }
    }
}
