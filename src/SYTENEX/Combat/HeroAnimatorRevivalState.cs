/*
 * Plays the revival animation with the soft body turned off and ignores movement, jump, attack,
 * skill and hit input until the animation ends. When it finishes, held direction picks move or
 * idle. Soft body is turned back on in ExitState, so any state change restores it.
 */
using SYTENEX.Utilities;
using SYTENEX.Gameplay;
using DG.Tweening;
using UnityEngine;
using TMPro;

namespace SYTENEX.Combat
{
    public class HeroAnimatorRevivalState : RevivalState
    {
        public HeroAnimatorRevivalState()
        {
        }

        public override void UpdateState(float dt)
        {
            if (anim.PlayingHashAnim == CharacterAnimation.revivalHash && anim.IsEndCurrentAnimation)
            {
                OnEndRevival();
                return;
            }
        }

        public override void EnterState()
        {
            movement.LockGravity = false;
            movement.Stop();

            // The poll in UpdateState depends on revivalHash staying the last requested hash,
            // which the empty OnHit keeps from being replaced.
            anim.PlayAnimationHash(CharacterAnimation.revivalHash);
            componentManager.CharacterBody.EnableSoftBody(false);
        }

        public override void ExitState()
        {
            base.ExitState();
            componentManager.CharacterBody.EnableSoftBody(true);
        }

        public override void OnInputMoveLeft()
        {
        }

        public override void OnInputMoveRight()
        {
        }

        public override void OnInputJump()
        {
        }

        public override void OnInputAttack()
        {
        }

        public override void OnTriggerSkill(ISkill skill)
        {
        }

        public override void OnHit(int priority)
        {
        }


        private void OnEndRevival()
        {
            // Right is checked first, so holding both directions moves right.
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
                anim.PlayAnimationHash(CharacterAnimation.idleHash);
            }
        }
    }
}//End of SYTENEX.Combat 
