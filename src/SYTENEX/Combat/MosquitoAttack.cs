/*
 * A melee skill. The main event switches on the bound impacter, halts movement and plays the main
 * audio, and hits apply the skill's damage. When the animation ends, the state machine goes
 * straight back to idle.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class MosquitoAttack : CharacterSkill
    {
        [SerializeField]
        protected SkillImpacter skillImpacter;

        public override void OnStart()
        {
            base.OnStart();
            skillImpacter.DefineSkill(this);
        }
        public override void OnTriggerMainEvent()
        {
            skillImpacter.SetActive(true);
            movement.MoveWithSpeed(0, 0);
            PlayMainAudio();
        }
        public override void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }

        protected override void OnAnimationEnd()
        {
            stateMachine.ChangeState(StateMachine.idle);
        }

    }
}
