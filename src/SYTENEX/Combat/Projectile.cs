/*
 * A pooled 2D projectile that a skill fires in a direction at a set speed. It reports hits back to
 * that skill, and turns itself off on impact or when its lifetime runs out. Launch resets its
 * state, places and activates the object and sets its velocity. Update counts the lifetime down.
 * OnTriggerEnter2D passes impactable targets to the skill given by Init, or else shows a pooled
 * block effect and plays a sound. Init must run before any contact, since the hit path calls the
 * skill directly.
 */
using UnityEngine;
using SYTENEX.Gameplay;
using SYTENEX.Common.Pooling;

namespace SYTENEX.Combat
{
    public class Projectile : MonoBehaviour
        , IProjectile
    {
        private ISkill iSkill;
        [SerializeField]
        protected Rigidbody2D rigid2d;
        [SerializeField]
        private Transform trans;
        [SerializeField]
        private ObjectPoolItem fxHitBlockItem;
        [SerializeField]
        protected float timeLife = -1;
        // for one shot target / single shot on, Projectle will stop move at hit , but not destroyed, just disable after specific delay
        [SerializeField]
        protected float delayDisable = -1;
        /// <summary>
        /// Seconds left before expiry, counted down from timeLife.
        /// </summary>
        protected float elapsed;
        protected Vector2 launchDir;
        // Set when a hit stops the projectile; until its delayed disable it hits nothing more.
        protected bool isStopped;

        [SerializeField]
        protected Transform visual;
        [SerializeField]
        protected bool isLookHorizontal;
        [SerializeField]
        protected bool isLookVerticle;
        [SerializeField]
        protected bool isAliveOnImpact;
        [SerializeField]
        private AudioClip impactAudio;

        public void Init(ISkill castBySkill)
        {
            iSkill = castBySkill;
        }
        protected virtual void Update()
        {
            CheckForReachTimeLife();
        }

        public void Blocked()
        {
        }

        public void Destroyed()
        {
        }

        public void Launch()
        {
        }

        public void SetRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        public void Launch(Vector3 start, Vector2 norDirection, float speed, float timeLife = -1)
        {
            launchDir = norDirection;
            isStopped = false;
            trans.position = start;
            gameObject.SetActive(true);
            rigid2d.velocity = norDirection.normalized * speed;
            this.timeLife = timeLife;
            // With timeLife 2, Update ticks down for two seconds and then OnReachTimeLife runs.
            elapsed = timeLife;
            if (isLookVerticle && isLookHorizontal)
            {

            } else if (isLookHorizontal && ! isLookVerticle)
            {
                var res = Vector3.zero;
                // Mathf.Sign returns 1 for zero or positive x. So rightward or straight vertical
                // shots keep yaw 0, and leftward shots flip the visual 180 degrees about Y.
                float signH = Mathf.Sign(norDirection.x);
                res = new Vector3(0, (int)signH == 1 ? 0 : 180, 0);
                visual.localEulerAngles = res;
            } else if (!isLookHorizontal && isLookVerticle)
            {

            }

        }

        protected void StopMove()
        {
            rigid2d.velocity = Vector2.zero;
        }

        protected virtual void OnTriggerEnter2D(Collider2D col)
        {
            // A stopped projectile may still overlap colliders while it waits for its delayed
            // disable, and this return keeps it from hitting them again.
            if (isStopped) return;
            var impactObj = DefinedImpactableObject.GetImpactableObject(col);
            if (impactObj != null)
            {
                iSkill.ImpactOnTarget(impactObj);
            } else
            {
                //* show fx block , or no need base hit landing 
                ShowFxHitBlock();
            }

            // With isAliveOnImpact set, the projectile keeps flying and hits every collider it
            // passes.
            if (!isAliveOnImpact )
            {
                StopMove();
                isStopped = true;
                if (delayDisable > 0)
                {
                    // Invoke finds the method by its string name, so this must stay in step with
                    // DisableObject.
                    Invoke("DisableObject", delayDisable);
                } else
                {
                    gameObject.SetActive(false);
                }
            }
        }

        protected virtual void ShowFxHitBlock()
        {
            var fxHitBlock = ObjectPooler.Instance.GetPooledObject(fxHitBlockItem);
            if (fxHitBlock != null)
            {
                fxHitBlock.transform.position = trans.position;
                // Unlike Launch, an x of exactly zero gives 180 here.
                int sign = launchDir.x > 0 ? 0 : 180;
                var prevRot = fxHitBlock.transform.localEulerAngles;
                fxHitBlock.transform.localEulerAngles = new Vector3(prevRot.x, sign, prevRot.z);
                fxHitBlock.SetActive(true);
            }

            if (impactAudio != null)
            {
                SoundManager.Instance.PlayOneShot(impactAudio);
            }
        }

        protected void DisableObject()
        {
            gameObject.SetActive(false);
        }

        protected void CheckForReachTimeLife()
        {
            // The elapsed > 0 check stops counting once the time is used up, so OnReachTimeLife
            // fires at most once per launch.
            if (timeLife > 0 && elapsed > 0)
            {
                elapsed -= Time.deltaTime;
                // With elapsed at 0.01 and deltaTime at 0.016, elapsed becomes -0.006 and the
                // projectile expires. If elapsed lands on exactly 0, this does not fire and
                // counting stops.
                if (elapsed < 0)
                {
                    OnReachTimeLife();
                }
            }
        }

        /// <summary>
        /// Subclasses override this to change what happens at expiry.
        /// </summary>
        protected virtual void OnReachTimeLife()
        {
            gameObject.SetActive(false);
        }
    }
}
