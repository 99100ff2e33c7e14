/*
 * Melee skill whose hit is delivered by a separate impacter object. The impacter is bound to this
 * skill at start and switched on at the animation's main event unless the action was broken. After
 * the animation, a castable next skill sends the samurai back to chase, otherwise to idle.
 */
using SYTENEX.Common.Pooling;
using UnityEngine;
using UnityEngine.Events;

namespace SYTENEX.Combat
{
    public class SamuraiAttack : CharacterSkill
    {
        [SerializeField] protected SkillImpacter skillImpacter;

        public SamuraiAttack() : base() { }

        public override void OnStart()
        {
            base.OnStart();
            skillImpacter.DefineSkill(this);
        }

        protected override void OnAnimationEnd()
        {
            skillManager.SelectSkillToCast();

            if (skillManager.IsAvailableToCast())
            {
                anim.PlayAnimation(CharacterAnimation.walk, true);
                stateMachine.ChangeState(StateMachine.chase);
            }
            else
            {
                stateMachine.ChangeState(StateMachine.idle);
            }
        }

        public override void OnTriggerMainEvent()
        {
            if (!brokeAction)
            {
                skillImpacter.SetActive(true);
            }
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }
    }
}
