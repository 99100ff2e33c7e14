/*
 * Sniper idle state: on entry it selects a skill and loops the idle clip, and it casts that skill
 * on any frame the target is visible.
 */
using SYTENEX;
using UnityEngine;
using SYTENEX.Combat;

namespace SYTENEX.Combat
{
    public class SniperIdleState : IdleState
    {
        public SniperIdleState() : base() { }

        public override void UpdateState(float dt)
        {
            if (skillManager.IsOpponentInTheSight)
            {
                skillManager.CastSelectedSkill();
                return;
            }
        }

        public override void EnterState()
        {
            skillManager.SelectSkillToCast();
            anim.PlayAnimation(CharacterAnimation.idle, true);
        }

        public override void ExitState()
        {

        }
    }
}
