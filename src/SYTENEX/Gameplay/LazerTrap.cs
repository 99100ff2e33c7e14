/*
 * A fixed laser beam, cast along startPoint's right direction, that damages the impactable object
 * it hits while in its damaging phase. With a positive cooldown, a coroutine loops through a thin
 * warning beam, a thick damaging beam and an off period. With a cooldown of zero or less, the beam
 * is switched on in its damaging state and never cycles. While the component is enabled, Update
 * raycasts each frame, draws the line to the hit point or 100 units out, moves the beam-end effect
 * there and scrolls the line's texture.
 */
using System.Collections;
using SYTENEX.Combat;
using UnityEngine;

namespace SYTENEX.Gameplay
{
    public class LazerTrap : MonoBehaviour
    {
        [SerializeField] private float cooldown = 2;
        [SerializeField] private float duration = 2;
        [SerializeField] protected LayerMask impactableLayer;
        [SerializeField] protected LineRenderer lazerLine;
        private Material lazerMat;
        [SerializeField] protected Transform startPoint;
        [SerializeField] private float warningTime = 1;
        [SerializeField] private float warningSize = 0.02f;
        [SerializeField] private float castSize = 0.1f;
        protected Vector3 hitPoint;
        private bool isCastDamage;
        [SerializeField] protected Damage damage;

        [SerializeField] protected ParticleSystem beamStart;
        [SerializeField] protected Transform beamEnd;

        protected virtual void Awake()
        {
            InitLazer();
            if (cooldown>0)
            {
                StartCoroutine(Active());
            }
            else
            {
                EnableLazer(true,true);
            }
        }

        protected void InitLazer()
        {
            lazerLine.sortingLayerName = GameLayer.EFFECT;
            lazerLine.sortingOrder = 0;
            // Renderer.materials returns per-renderer material instances, so the texture scrolling
            // below affects only this beam.
            lazerMat = lazerLine.materials[0];
        }

        /// <summary>
        /// Each cycle is warningTime seconds thin and harmless, then duration seconds thick and
        /// damaging, then cooldown seconds off. Disabling the component stops Update but not this
        /// coroutine, which keeps cycling.
        /// </summary>
        IEnumerator Active()
        {
            while (true)
            {
                EnableLazer(true);
                yield return WaitForSec.Wait(warningTime);
                EnableLazer(true,true);
                yield return WaitForSec.Wait(duration);
                EnableLazer(false);
                yield return WaitForSec.Wait(cooldown); 
            }
         
        }

        void EnableLazer(bool isEnable,bool castDamage = false)
        {
            // Toggles this component, so the raycast, damage and drawing in Update run only while
            // the beam is visible.
            enabled = isEnable;
            lazerLine.enabled = isEnable;
            isCastDamage = castDamage;
            // castSize is used in the damaging phase and warningSize in the warning phase.
            lazerLine.startWidth = castDamage ? castSize : warningSize;
            lazerLine.endWidth = castDamage ? castSize : warningSize;
            
            if (isEnable)
            {
                beamStart.Play();
                if (isCastDamage)
                {
                    // The end effect appears only in the damaging phase and is hidden when the
                    // beam turns off.
                    beamEnd.gameObject.SetActive(true);
                }
            }
            else
            {
                beamStart.Stop();
                beamEnd.gameObject.SetActive(false);
            }
        }

        void Update()
        {
            RaycastHit2D hit = Physics2D.Raycast(startPoint.position, startPoint.right,
                100f, impactableLayer);

            if (hit)
            {
                hitPoint = hit.point;
                // Damage is applied on every frame the beam touches the target during the damaging
                // phase, not once per phase.
                if (isCastDamage)
                {
                    IImpactableObject damageable = DefinedImpactableObject.GetImpactableObject(hit.collider);
                    damageable?.GetDamaged(damage);
                }
            }
            else
            {
                // With no hit within 100 units, the line is drawn at full length.
                hitPoint = startPoint.position + startPoint.right * 100;
            }

            lazerLine.SetPosition(0, startPoint.position);
            lazerLine.SetPosition(1, hitPoint);
            beamEnd.position = hitPoint;
            UpdateLazerVisual();
        }

        void UpdateLazerVisual()
        {
            // The offset drops by one unit per second, which scrolls the texture along the line.
            lazerMat.mainTextureOffset -= Vector2.right * Time.deltaTime;
        }
    }
}
