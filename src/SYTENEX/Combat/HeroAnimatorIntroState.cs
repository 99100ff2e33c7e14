/*
 * Plays the intro clip on entry. When the clip ends, or when another clip is found playing, it
 * hands off to move or idle based on held input.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimatorIntroState : IntroState
    {
        public HeroAnimatorIntroState()
        {
        }


        public override void UpdateState(float dt)
        {
            // If the animator reports a different clip, the intro ends on this update instead of
            // waiting for the intro to finish.
            if (anim.PlayingHashAnim == CharacterAnimation.introHash)
            {
                if (anim.IsEndCurrentAnimation)
                {
                    OnEndIntro();
                }
            }
            else
            {
                OnEndIntro();
            }
        }

        public override void EnterState()
        {
            anim.PlayAnimationHash(CharacterAnimation.introHash, false);
        }

        private void OnEndIntro()
        {
            // Right is checked first, so with both directions held the hero faces right.
            if (inputManager.IsInputRight)
            {
                anim.PlayAnimationHash(CharacterAnimation.moveHash, false);
                stateMachine.ChangeState(StateMachine.move);
                movement.SetDirection(1, true);
            }
            else if (inputManager.IsInputLeft)
            {
                anim.PlayAnimationHash(CharacterAnimation.moveHash, false);
                stateMachine.ChangeState(StateMachine.move);
                movement.SetDirection(-1, true);
            }
            else
            {
                stateMachine.ChangeState(StateMachine.idle);
                anim.PlayAnimationHash(CharacterAnimation.idleHash, false);
            }
        }
    }
}
