/*
 * Death state: after the base entry logic it shows the death effect and calls DisableOnDead on the
 * character's state machine. Updates do nothing.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimatorDieState : DieState
    {
        public HeroAnimatorDieState()
        {
        }

        public override void UpdateState(float dt)
        {
           
        }

        public override void EnterState()
        {
            base.EnterState();
            componentManager.EffectController.ShowDieEffect();
            componentManager.CharacterStateMachine.DisableOnDead();
        }
    }
}
