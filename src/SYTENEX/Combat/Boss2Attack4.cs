/*
 * A boss vanish-and-strike skill driven by three timed actions: hide, reappear and strike. On
 * entering, the boss stops, plays "Down", loses both bodies and records its position. The hide
 * action removes the visual and takes a warning marker from the pool, and while hiding each update
 * keeps that marker under the target captured at entry. The reappear action lands the boss 2 units
 * above the target, or back at the recorded spot when there is no target, and shows a second
 * marker. The strike action enables the impacter and hides both markers.
 */
using DG.Tweening;
using UnityEngine;
using SYTENEX.Common.Pooling;

namespace SYTENEX.Combat
{
    public class Boss2Attack4 : CharacterSkill
    {
        /// <summary>
        /// Overwritten by every EnterState with the boss's own position. It is used as the landing
        /// spot when Appear finds no target.
        /// </summary>
        [SerializeField]
        private Vector3 hidePosition;

        [SerializeField]
        private SkillImpacter skillImpacter;

        [SerializeField]
        private ObjectPoolItem warningPoolItem;

        /// <summary>
        /// True from Dissapear until Appear or ExitState. While it is true, UpdateState moves the
        /// warning under the target.
        /// </summary>
        private bool isHiding;

        /// <summary>
        /// Captured once in EnterState, so the warning keeps following that character even if the
        /// skill manager's target changes mid-cast.
        /// </summary>
        private CharacterMovement targetMovement;

        private Transform warningTransform;

        [SerializeField]
        private GameObject sosWarning;

        public override void OnStart()
        {
            base.OnStart();
            skillImpacter.DefineSkill(this);
        }

        public override void SetUpSkillActions()
        {
            // Each action fires at its authored time frame divided by timeScale. For example, with
            // a timeScale of 2 a frame of 1.2 fires at 0.6.
            skillActions[0].SetupAction(skillActions[0].TimeFrame / timeScale, Dissapear);
            skillActions[1].SetupAction(skillActions[1].TimeFrame / timeScale, Appear);
            skillActions[2].SetupAction(skillActions[2].TimeFrame / timeScale, OnTriggerMainEvent);
        }

        private void Dissapear()
        {
            componentManager.CharacterBody.EnableVisual(false);
            // The warning is kept in warningTransform for the rest of the cast. The strike or
            // ExitState hides it again.
            warningTransform = ObjectPooler.Instance.GetPooledObject(warningPoolItem).transform;
            warningTransform.gameObject.SetActive(true);
            isHiding = true;
        }

        private void Appear()
        {
            if (skillManager.CurrentTarget != null)
            {
                // Uses the skill manager's current target at this moment, not the one captured in
                // EnterState.
                componentManager.Transform.position = skillManager.CurrentTarget.Components.CharacterMovement.PositionOnGround();
                componentManager.Transform.position += Vector3.up * 2;
            }
            else
            {
                componentManager.Transform.position = hidePosition;
            }
            componentManager.CharacterBody.EnableVisual(true);

            // The rise animation runs at three quarters of the skill's time scale.
            anim.PlayAnimation("Up-2", false, timeScale * .75f);

            isHiding = false;

            // The second marker sits 2 units above the first warning's last position.
            sosWarning.transform.position = warningTransform.position + Vector3.up * 2;
            sosWarning.SetActive(true);
        }

        public override void UpdateState(float dt)
        {
            base.UpdateState(dt);
            if (isHiding && targetMovement != null)
            {
                warningTransform.position = targetMovement.PositionOnGround();
            }
        }

        public override void OnTriggerMainEvent()
        {
            skillImpacter.SetActive(true);
            warningTransform.gameObject.SetActive(false);
            sosWarning.SetActive(false);
        }

        public override void EnterState()
        {
            targetMovement = skillManager.CurrentTarget != null ? skillManager.CurrentTarget.Components.CharacterMovement : null;

            ResetActionTrigger();
            movement.MoveWithSpeed(0, 0);

            isReady = false;

            animDuration = 0;
            brokeAction = false;
            anim.PlayAnimation("Down", false, timeScale);

            // onRefreshed runs cooldown seconds after the cast begins.
            Invoke(onRefreshed, cooldown);

            // Both bodies are disabled while hiding so the boss cannot be hit or collided with,
            // and ExitState restores them, with the look and the markers of a cut-short cast.
            componentManager.CharacterBody.EnableHardBody(false);
            componentManager.CharacterBody.EnableSoftBody(false);
            // Recorded as the fallback landing spot for Appear.
            hidePosition = componentManager.Transform.position;
        }

        public override void ExitState()
        {
            base.ExitState();
            componentManager.CharacterBody.EnableHardBody(true);
            componentManager.CharacterBody.EnableSoftBody(true);
            componentManager.CharacterBody.EnableVisual(true);
            isHiding = false;
            warningTransform.gameObject.SetActive(false);
            sosWarning.SetActive(false);
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            target.GetDamaged(damage);
        }
    }
}
