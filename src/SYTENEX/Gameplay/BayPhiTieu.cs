/*
 * Any trigger entry shows a warning sign and, after delayActive, launches a pooled PhiTieu from
 * the trap's position and rotation. Trigger then reschedules itself every offsetActive seconds and
 * re-shows the sign halfway through each interval. Leaving the trigger cancels only the pending
 * launch.
 */
using UnityEngine;
using SYTENEX.Common.Pooling;

namespace SYTENEX.Gameplay
{
    public class BayPhiTieu : MonoBehaviour
    {
        public ObjectPoolItem phiTieuItem;
        public float delayActive = 1;
        public float offsetActive = 2;
        [SerializeField]
        private GameObject trapSign;
        [SerializeField]
        private AudioClip launchAudio;

        void OnTriggerEnter2D(Collider2D collision)
        {
            trapSign.SetActive(true);

            // Clears every pending Invoke first, so repeated entries restart the timing instead of
            // stacking parallel launch loops.
            CancelInvoke();
            Invoke("Trigger", delayActive);
        }

        void OnTriggerExit2D(Collider2D collision)
        {
            CancelInvoke("Trigger");
        }

        void Trigger()
        {
            GameObject go = ObjectPooler.Instance.GetPooledObject(phiTieuItem);

            if (go != null)
            {
                go.GetComponent<PhiTieu>().Launch(this.transform.position, this.transform.rotation);
                SoundManager.Instance.PlayOneShot(launchAudio);
            }

            trapSign.SetActive(false);

            Invoke("EnableSign", offsetActive / 2);
            Invoke("Trigger", offsetActive);
        }

        void Launch()
        {

        }

        private void EnableSign()
        {
            trapSign.SetActive(true);
        }
    }

}
