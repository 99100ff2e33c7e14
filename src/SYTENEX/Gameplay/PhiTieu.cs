/*
 * Moves a projectile along its local right axis once launched, then deactivates it on its first
 * trigger contact or after an optional lifetime. On contact it damages the touched object when an
 * impactable one is found; otherwise it places a pooled hit effect at its position and plays an
 * impact sound.
 */
using SYTENEX.Combat;
using SYTENEX.Common.Pooling;
using UnityEngine;

namespace SYTENEX.Gameplay
{
    public class PhiTieu : MonoBehaviour
    {
        [SerializeField]
        private Rigidbody2D rig2D;
        [SerializeField]
        private ObjectPoolItem fxHitBlockItem;
        [SerializeField]
        private AudioClip impactAudioClip;

        [SerializeField]
        private float velocity = 15f;
        [SerializeField]
        private Damage damage = new Damage();
        [SerializeField]
        private float timeLife = -1;

        public void Launch(Vector3 position, Quaternion rotation)
        {
            transform.position = position;
            transform.rotation = rotation;
            // Rotating the local right axis gives the travel direction; a z rotation of 90 degrees
            // sends it straight up at the set speed.
            Vector3 direction = rotation * Vector3.right;

            gameObject.SetActive(true);

            rig2D.velocity = direction * velocity;
            // A lifetime of zero or less, such as the default -1, means no timed disable;
            // cancelling first stops a timer from an earlier launch disabling this one early.
            if (timeLife > 0)
            {
                CancelInvoke(GameStatic.disableObject);
                Invoke(GameStatic.disableObject, timeLife);
            }
        }

        protected void OnTriggerEnter2D(Collider2D collision)
        {
            var damageableObject = DefinedImpactableObject.GetImpactableObject(collision);
            if (damageableObject != null)
            {
                damageableObject.GetDamaged(damage);
            }
            else
            {
                // Spawn fx hit animation
                ShowFxHitBlock();
            }
            // Deactivation follows every contact, whether damage was dealt or the effect was
            // shown.
            DisableObject();
        }

        protected virtual void ShowFxHitBlock()
        {
            GameObject fxHit = ObjectPooler.Instance.GetPooledObject(fxHitBlockItem);
            if (fxHit != null)
            {
                fxHit.transform.position = transform.position;
                fxHit.SetActive(true);
            }
            else
                throw new MissingReferenceException();
            SoundManager.Instance.PlayOneShot(impactAudioClip);
        }

        private void DisableObject()
        {
            gameObject.SetActive(false);
        }
    }
}
