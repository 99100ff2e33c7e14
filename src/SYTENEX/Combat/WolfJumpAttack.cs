/*
 * Lunge skill. The wolf stops on entry, then two timed actions start and end a horizontal dash at
 * a fixed speed, with the impacter active in between. After the animation, a castable next skill
 * leads to chase, otherwise to idle.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SYTENEX.Combat
{
    public class WolfJumpAttack : CharacterSkill
    {
        [SerializeField] protected SkillImpacter skillImpacter;
        [SerializeField] float moveSpeedOnAttack = 10f;

        public WolfJumpAttack() : base() { }

        public override void OnStart()
        {
            base.OnStart();
            skillImpacter.DefineSkill(this);
        }

        /// <summary>
        /// Needs at least two skill actions. Each is set up with its time frame divided by
        /// timeScale; for example, a frame of 0.3 at timeScale 1.5 gives 0.2.
        /// </summary>
        public override void SetUpSkillActions()
        {
            skillActions[0].SetupAction(skillActions[0].TimeFrame / timeScale,
                                        new UnityAction(OnTriggerMainEvent));
            skillActions[1].SetupAction(skillActions[1].TimeFrame / timeScale,
                                        new UnityAction(EndJumpAttack));
        }

        public override void EnterState()
        {
            base.EnterState();
            movement.Stop();
        }

        public override void ExitState()
        {
            base.ExitState();
            // Turning the impacter off here also covers leaving the state before the second action
            // runs.
            skillImpacter.SetActive(false);
        }

        public override void UpdateState(float dt)
        {
            base.UpdateState(dt);

            // Halts the dash at a hole edge so it does not continue past it.
            if (movement.IsStandByHole)
            {
                movement.Stop();
            }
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
            StartJumpAttack();
            PlayMainAudio();
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }

        private void StartJumpAttack()
        {
            skillImpacter.SetActive(true);
            // Vertical speed is set to 0; with the default 10 and a direction of -1, the speeds
            // passed are (-10, 0).
            movement.MoveWithSpeed(moveSpeedOnAttack * movement.Direction, 0);
        }

        private void EndJumpAttack()
        {
            movement.Stop();
            skillImpacter.SetActive(false);
        }
    }
}
