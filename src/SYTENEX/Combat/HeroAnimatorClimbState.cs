/*
 * Carries the hero over a ledge with three chained tweens, to the start, mid and end points,
 * lasting 0.1, 0.15 and 0.15 seconds, about 0.4 seconds in all. Gravity is locked and the hard
 * body turned off on entry, and both are restored on exit. At the end, held input picks the move
 * or idle state.
 */
using DG.Tweening;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimatorClimbState : ClimbState
    {
        /// <summary>
        /// The tween now running; each leg replaces it. ExitState kills whichever leg is active, so
        /// the chain cannot go on to OnEndClimb after the state is left.
        /// </summary>
        private Tweener climbTween;

        public HeroAnimatorClimbState() : base() { }
        

        public override void EnterState()
        {
            // Velocity is zeroed before gravity is locked, so the tweens alone move the body.
            movement.MoveWithSpeed(0, 0);
            movement.LockGravity = true;

            anim.PlayAnimationHash(CharacterAnimation.climbHash);

            componentManager.CharacterBody.EnableHardBody(false);

            TweenToClimbStartPoint();
            SoundManager.Instance.PlaySfxCharacter(SfxCharacter.Landing);
        }

        public override void ExitState()
        {
            movement.LockGravity = false;
            componentManager.CharacterBody.EnableHardBody(true);
            if (climbTween != null)
            {
                climbTween.Kill();
            }
        }

        private void OnEndClimb()
        {
            if (inputManager.IsInputRight)
            {
                anim.PlayAnimationHash(CharacterAnimation.moveHash);
                stateMachine.ChangeState(StateMachine.move);
                movement.SetDirection(1);
            }
            else if (inputManager.IsInputLeft)
            {
                anim.PlayAnimationHash(CharacterAnimation.moveHash);
                stateMachine.ChangeState(StateMachine.move);
                movement.SetDirection(-1);
            }
            else
            {
                stateMachine.ChangeState(StateMachine.idle);
                movement.Stop();
            }
        }

        private void TweenToClimbStartPoint()
        {
            // Each destination keeps the hero's current z, so only x and y are tweened.
            var Dest = new Vector3(climbStartPoint.position.x,
                                    climbStartPoint.position.y,
                                    trans.position.z);

            climbTween = trans.DOMove(Dest, 0.1f).OnComplete(TweenToMidPoint);
        }

        private void TweenToMidPoint()
        {
            var Dest = new Vector3(climbMidPoint.position.x,
                                    climbMidPoint.position.y,
                                    trans.position.z);

            climbTween = trans.DOMove(Dest, 0.15f).OnComplete(TweenToClimbEndPoint);
        }

        private void TweenToClimbEndPoint()
        {
            var Dest = new Vector3(climbEndPoint.position.x,
                                    climbEndPoint.position.y,
                                    trans.position.z);

            climbTween = trans.DOMove(Dest, 0.15f).OnComplete(OnEndClimb);
        }

        public override void ForceByTrampolines(Vector3 position, Vector2 force)
        {
            // Same trampoline handling as the fall state: face the push, snap to the point, clear
            // velocity, apply the force and switch to the forced jump.
            if (force.x > 0)
            {
                movement.SetDirection(1, false);
            }
            else if (force.x < 0)
            {
                movement.SetDirection(-1, false);
            }

            componentManager.Transform.position = position;
            movement.Stop();
            movement.MoveWithSpeed(0, 0);
            movement.AddForce(force);
            stateMachine.ChangeState(StateMachine.forceJump);
        }
    }
}
