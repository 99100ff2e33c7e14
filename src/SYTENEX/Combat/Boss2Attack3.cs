/*
 * A boss laser skill in which a beam sweeps along the ground in front of the caster. Nothing is
 * drawn until OnTriggerMainEvent sets the cast flag. From then on, every state update casts a ray
 * from startPoint toward a tweened target transform, draws the line renderer to the hit point and
 * stretches the impacter's box collider to cover it. OnStart must run first, because it binds the
 * impacter and caches the box that the per-frame sizing writes to. ExitState turns the line,
 * impacter and beam effects back off.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class Boss2Attack3 : CharacterSkill
    {
        [SerializeField]
        private Transform startPoint;

        [SerializeField]
        private Vector3 lazerSize = new Vector3(6, .7f, 0);

        [SerializeField]
        protected LayerMask impactableLayer;

        [SerializeField]
        protected LineRenderer lazerLine;

        /// <summary>
        /// World-space end of the beam. It is written by UpdateLazer and read by LazerLength.
        /// </summary>
        protected Vector3 hitPoint;

        [SerializeField] private Transform targetLazer;

        [SerializeField] protected SkillImpacter skillImpacter;

        private BoxCollider2D impacterBox;

        /// <summary>
        /// Gates UpdateLazer inside UpdateState. It is set only by OnTriggerMainEvent and cleared
        /// on entering the state and when casting stops.
        /// </summary>
        private bool isLazerCasted = false;

        [SerializeField]
        protected ParticleSystem beamStart;

        [SerializeField]
        protected Transform beamEnd;

        public override void OnStart()
        {
            base.OnStart();
            skillImpacter.DefineSkill(this);
            impacterBox = skillImpacter.GetComponent<BoxCollider2D>();
            InitLazer();
        }

        protected void InitLazer()
        {
            // Puts the beam on the effect sorting layer at order 0.
            lazerLine.sortingLayerName = GameLayer.EFFECT;
            lazerLine.sortingOrder = 0;
        }

        public override void EnterState()
        {
            base.EnterState();
            // The boss stands still for the whole cast.
            movement.MoveWithSpeed(0, 0);

            isLazerCasted = false;
        }

        public override void ExitState()
        {
            base.ExitState();
            StopCastingLazer();
        }

        public override void UpdateState(float dt)
        {
            base.UpdateState(dt);
            if (isLazerCasted)
            {
                UpdateLazer();
            }
        }

        private void UpdateLazer()
        {
            // The ray reaches up to 100 units toward the tweened target and only hits
            // impactableLayer. The target's distance does not cap the ray, so a collider beyond
            // the target still ends the beam.
            RaycastHit2D hit = Physics2D.Raycast(startPoint.position,
                targetLazer.position - startPoint.position, 100, impactableLayer);
            // With no hit, the beam ends exactly at the target transform.
            if (!hit)
            {
                hitPoint = targetLazer.position;
            }
            else
            {
                hitPoint = hit.point;
            }
            lazerLine.SetPosition(0, startPoint.position);
            lazerLine.SetPosition(1, hitPoint);

            var beam = hitPoint - startPoint.position;

            beamEnd.position = hitPoint;

            // Worked example: start (0,0) and hit (3,4) give a length of 5 and a 5 by 0.7 box. The
            // offset of 2.5 puts one end of the box at the collider's origin, and turning the
            // transform's right axis along the beam makes the box reach toward the hit.
            lazerSize.x = beam.magnitude;
            impacterBox.size = lazerSize;
            impacterBox.offset = new Vector2(lazerSize.x / 2, 0);
            impacterBox.transform.right = beam;
        }

        public override void OnTriggerMainEvent()
        {
            isLazerCasted = true;
            // The sweep starts 3 units below the caster's centre and runs 30 units along
            // movement.Direction. For example, a Direction of -1 moves the target from
            // centre+(0,-3) to centre+(-30,-3) over 2 seconds.
            var sweepStart = componentManager.CenterPosition + Vector3.down * 3f;
            var targetPoint = sweepStart + Vector3.right * 30f * movement.Direction;
            targetLazer.position = sweepStart;

            // The beam follows this tween because UpdateLazer reads targetLazer's position on
            // every update.
            targetLazer.DOMove(targetPoint, 2f);
            lazerLine.enabled = true;
            skillImpacter.SetActive(true);
            beamStart.Play();
            beamEnd.gameObject.SetActive(true);
            
        }

        private IEnumerator DoCastLazer()
        {
            var sweepStart = componentManager.CenterPosition + Vector3.down * 3f;
            var targetPoint = sweepStart + Vector3.right * 20f * movement.Direction;
            yield return null;
        }

        /// <summary>
        /// Sizes the box the same way as UpdateLazer, but from the stored hitPoint, and also
        /// switches the impacter on.
        /// </summary>
        private void DoUpdateImpacterSize()
        {
            lazerSize.x = LazerLength();
            impacterBox.size = lazerSize;
            impacterBox.offset = new Vector2(lazerSize.x / 2, 0);
            impacterBox.transform.right = hitPoint - startPoint.position;
            skillImpacter.SetActive(true);
        }

        public override void ImpactOnTarget(IImpactableObject target)
        {
            // Applies this skill's damage to whatever the impacter reports.
            target.GetDamaged(damage);
        }

        /// <summary>
        /// Reverses what OnTriggerMainEvent switched on and clears the flag, so UpdateLazer stops
        /// running.
        /// </summary>
        private void StopCastingLazer()
        {
            lazerLine.enabled = false;
            isLazerCasted = false;
            CancelInvoke("DoUpdateImpacterSize");
            skillImpacter.SetActive(false);
            beamStart.Stop();
            beamEnd.gameObject.SetActive(false);
        }

        private float LazerLength()
        {
            return (hitPoint - startPoint.position).magnitude;
        }
    }
}
