/*
 * Flies a mosquito between waypoints supplied by its movement component. Each frame it steers
 * toward the current waypoint; on arrival it goes idle and fetches the next one, and once a target
 * is sighted it switches to chase. The first waypoint is fetched when the character reports ready.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class MosquitoMoveState : MoveState
    {
        protected Vector3 currentDest;

        public MosquitoMoveState() : base() { }

        public override void InitState(IComponentManager componentManager)
        {
            base.InitState(componentManager);
            componentManager.AddOnReadyListener(OnCharacterReady);
        }

        private void OnCharacterReady()
        {
            currentDest = movement.GetDestinationMove();
        }

        public override void UpdateState(float dt)
        {
            if (IsReachDest())
            {
                ChangeToIdleState();
                return;
            }

            if (skillManager.IsOpponentInTheSight)
            {
                ChangeToChaseState();
                return;
            }

            MoveToDest();
        }

        public override void EnterState()
        {
            movement.ChangeSpeed("WalkSpeed");
            // Faces right when the waypoint is level with or to the right of the body, and left
            // otherwise.
            movement.SetDirection(currentDest.x - componentManager.Transform.position.x >= 0 ? 1 : -1, false);
        }

        public override void ExitState() { }

        private void ChangeToIdleState()
        {
            movement.MoveWithSpeed(0, 0);
            stateMachine.ChangeState(StateMachine.idle);
            currentDest = movement.GetDestinationMove();
        }

        private void ChangeToChaseState()
        {
            movement.FaceToTarget(skillManager.CurrentTarget.Components.Transform);
            anim.PlayAnimation(CharacterAnimation.move, true);
            stateMachine.ChangeState(StateMachine.chase);
            movement.MoveForward();
        }

        private void MoveToDest()
        {
            movement.MoveToward(currentDest);
        }

        private bool IsReachDest()
        {
            // A squared distance under 0.06 means within about 0.245 units. For example, 0.2 right
            // and 0.1 up gives 0.05 and counts as arrived; z is included in the difference.
            return (componentManager.Transform.position - currentDest).sqrMagnitude < 0.06f;
        }
    }
}
