/*
 * A homing projectile. Launch places it, disables its trigger box and shows the bullet. Each
 * Update then steers it toward the target's centre at followSpeed until it is close enough to
 * explode. Exploding, either by proximity or after timeLife seconds, stops it, swaps the bullet
 * for the explosion visual and enables the box so overlapping impactables are hit. It also plays a
 * sound and disables the object 0.8 seconds later.
 */
using DG.Tweening;
using SYTENEX.Gameplay;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class MageProjectile : SkillImpacter
    {

        [SerializeField]
        private Rigidbody2D rig2d;

        [SerializeField]
        private BoxCollider2D box2d;

        private ISkill skillSource;

        private IComponentManager target;

        private Vector3 targetPosition;

        [SerializeField]
        private GameObject bulletObject;

        [SerializeField]
        private GameObject exploseObject;

        [SerializeField]
        private AudioClip exploseAudio;

        [SerializeField]
        private float followSpeed = 5;

        /// <summary>
        /// Compared against the squared distance, so 0.3 means a radius of about 0.55 units.
        /// </summary>
        [SerializeField]
        private float sqrRangeToExplose = .3f;

        public void Launch(IComponentManager target, Vector3 launchPosition)
        {
            this.target = target;
            transform.position = launchPosition;

            // The box stays off during flight so that only the explosion deals damage.
            box2d.enabled = false;

            // Re-enabling the component restarts the homing in Update, which Explose switches off.
            this.enabled = true;
            bulletObject.SetActive(true);
            exploseObject.SetActive(false);

            SetActive(true);
        }

        protected override void OnEnable()
        {
            // A timeLife of zero or less schedules no timed explosion, so the projectile then
            // explodes only near its target.
            if (timeLife > 0)
            {
                Invoke("Explose", timeLife);
            }
        }
        void Update()
        {
            FollowTarget();
        }

        private void FollowTarget()
        {
            Vector3 targetPos = target.CenterPosition;
            Vector3 direction = targetPos - transform.position;
            // Speed stays constant at followSpeed, and only the heading turns toward the target
            // each frame.
            rig2d.velocity = direction.normalized * followSpeed;

            if (SqrRangeToTarget(targetPos) < sqrRangeToExplose)
            {
                Explose();
            }
        }

        private float SqrRangeToTarget(Vector3 targetPos)
        {
            return (targetPos - transform.position).sqrMagnitude;
        }

        private void Explose()
        {
            // Drops any pending timed Explose so a proximity explosion cannot be followed by a
            // second one.
            CancelInvoke();
            bulletObject.SetActive(false);
            exploseObject.SetActive(true);
            this.enabled = false;

            // With the box enabled, OnTriggerEnter2D damages each impactable collider that enters
            // the blast.
            box2d.enabled = true;
            rig2d.velocity = Vector2.zero;

            Invoke(nameof(DisableObject), .8f);
            SoundManager.Instance.PlayOneShot(exploseAudio);
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            // Colliders without an impactable object are ignored.
            if (DefinedImpactableObject.GetImpactableObject(col) != null)
            {
                ImpactOnTarget(DefinedImpactableObject.GetImpactableObject(col));
            }
        }
    }
}
