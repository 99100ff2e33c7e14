/*
 * An always-on damaging laser whose emitter shuttles between two world points. FixedUpdate
 * raycasts along startPoint's right direction, damages the impactable object it hits on each
 * physics step, and draws the beam. Update moves the object toward the current destination and
 * scrolls the line texture. Reaching a destination switches to the other one.
 */
using SYTENEX.Combat;
using UnityEngine;

namespace SYTENEX.Gameplay
{
    public class MovableLazer : MonoBehaviour
    {
        [SerializeField] protected LayerMask impactableLayer;
        [SerializeField] protected LineRenderer lazerLine;
        private Material lazerMat;
        [SerializeField] protected Transform startPoint;
        protected Vector3 hitPoint;
        [SerializeField] protected Damage damage;

        [SerializeField] private Transform dest1;
        [SerializeField] private Transform dest2;
        [SerializeField] private float moveSpeed;

        private Transform currentDest;
        private Transform trans;
        private float minRangeToDest = 1000;

        [SerializeField] protected Transform beamEnd;

        protected void Awake()
        {
            trans = transform;
            InitLazer();
            SelectDest();
        }

        protected void InitLazer()
        {
            lazerLine.sortingLayerName = GameLayer.EFFECT;
            lazerLine.sortingOrder = 0;
            // Destinations are unparented so they stay put in the world while this object moves.
            dest1.SetParent(null);
            dest2.SetParent(null);
            // Renderer.materials returns per-renderer instances, so scrolling touches only this
            // line.
            lazerMat = lazerLine.materials[0];
        }

        /// <summary>
        /// Runs every physics step and has no on/off phase, so a target in the beam takes damage on
        /// each step.
        /// </summary>
        void FixedUpdate()
        {
            RaycastHit2D hit = Physics2D.Raycast(startPoint.position, startPoint.right,
                100f, impactableLayer);

            if (hit)
            {
                hitPoint = hit.point;
                IImpactableObject damageable = DefinedImpactableObject.GetImpactableObject(hit.collider);
                damageable?.GetDamaged(damage);
            }
            else
            {
                hitPoint = startPoint.position + startPoint.right * 100;
            }

            lazerLine.SetPosition(0, startPoint.position);
            lazerLine.SetPosition(1, hitPoint);
            beamEnd.position = hitPoint;
        }

        void Update()
        {
            MoveToDest();
            UpdateLazerVisual();
        }

        void MoveToDest()
        {
            // Moves at moveSpeed units per second without passing the destination.
            trans.position = Vector3.MoveTowards(trans.position, currentDest.position,
                moveSpeed * Time.deltaTime);
            if (IsReachDest())
            {
                SelectDest();
            }
        }

        /// <summary>
        /// A destination counts as reached within 0.1 units, or when the distance rises above the
        /// smallest distance seen since that destination was chosen; minRangeToDest holds that
        /// smallest value.
        /// </summary>
        bool IsReachDest()
        {
            float range = RangeToDest();
            if (range > minRangeToDest)
            {
                return true;
            }

            if (range < minRangeToDest)
            {
                minRangeToDest = range;
            }

            return range < 0.1f;
        }

        float RangeToDest()
        {
            return (currentDest.position - trans.position).magnitude;
        }

        /// <summary>
        /// Alternates dest1, dest2, dest1 and so on; the first pick, made in Awake, is dest1.
        /// </summary>
        void SelectDest()
        {
            if (currentDest == null)
            {
                currentDest = dest1;
            }
            else if (currentDest == dest1)
            {
                currentDest = dest2;
            }
            else
            {
                currentDest = dest1;
            }

            // Resets the closest-distance tracker to the distance to the new destination; on the
            // first pick this replaces its initial value.
            minRangeToDest = RangeToDest();
        }

        void UpdateLazerVisual()
        {
            lazerMat.mainTextureOffset -= Vector2.right * Time.deltaTime;
        }
    }
}
