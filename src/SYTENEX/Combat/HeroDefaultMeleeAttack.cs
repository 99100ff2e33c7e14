/*
 * A character skill that, when available, switches the state machine to the state named by its
 * animation key and plays that same animation.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SYTENEX.Combat
{
    public class HeroDefaultMeleeAttack : CharacterSkill
    {
        public override string Name()
        {
            return CharacterAnimation.defaultMeleeAttack;
        }

        public override void BeTriggered()
        {
            if (!IsAvailable()) return;
            stateMachine.ChangeState(Name());
            anim.PlayAnimation(Name());
        }
    }
}
