/*
 * Scatters a row of pooled objects to the trap's right when any collider first enters its trigger.
 * After delayActive, one appears every offsetActive seconds until soLuong have been attempted, and
 * a sound plays with each. When the player revives, a triggered trap cancels pending spawns,
 * deactivates its spawned objects and re-arms.
 */
using System.Collections.Generic;
using UnityEngine;
using SYTENEX.Common.Pooling;

namespace SYTENEX.Gameplay
{
    public class BayMuiLao : MonoBehaviour
    {
        public ObjectPoolItem muiLaoItem;
        bool isActive;
        /// <summary>
        /// Counts attempts, so a null from the pool still uses up one of the soLuong slots.
        /// </summary>
        int counter;
        [SerializeField]
        private AudioClip soundTrap;

        public int soLuong = 15;

        [Tooltip("Khoảng cách từ bẫy đến mũi chông đầu tiên")]
        public float offsetX = 1;

        [Tooltip("Khoảng cách giữa các mũi chông")]
        public float distance = 1;
        public float delayActive = 1;
        public float offsetActive = 0.2f;

        List<GameObject> listMuiLao = new List<GameObject>();

        private void Start()
        {
            GameplayController.onPlayerRevival += GameplayControllerOnOnPlayerRevival;
        }

        private void OnDestroy()
        {
            GameplayController.onPlayerRevival -= GameplayControllerOnOnPlayerRevival;
        }

        private void GameplayControllerOnOnPlayerRevival(int checkPointIndex)
        {
            if (!isActive)
            {
                return;
            }

            ResetTrap();
        }

        void OnTriggerEnter2D(Collider2D collision)
        {
            if (isActive)
            {
                return;
            }

            isActive = true;

            InvokeRepeating("Trigger", delayActive, offsetActive);
        }

        /// <summary>
        /// Each object starts from offsetX + distance × counter along x, then gets x jitter in ±0.2
        /// and a drop of up to 0.2 in y. With the defaults, counter 3 lands between 3.8 and 4.2
        /// units right of the trap.
        /// </summary>
        void Trigger()
        {
            if (counter == soLuong)
            {
                CancelInvoke("Trigger");
                return;
            }

            GameObject go = ObjectPooler.Instance.GetPooledObject(muiLaoItem);
            if (go != null)
            {
                go.transform.position = this.transform.position
                    + Vector3.right * offsetX
                    + Vector3.right * (distance * counter + Random.Range(-0.2f, 0.2f))
                    + Vector3.up * Random.Range(-0.2f, 0);
                // A random tilt of up to 30 degrees either way.
                go.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-30f, 30f));
                go.SetActive(true);
                listMuiLao.Add(go);
            }

            counter++;

            SoundManager.Instance.PlayOneShot(soundTrap);
        }

        void ResetTrap()
        {
            counter = 0;
            CancelInvoke("Trigger");
            isActive = false;

            for (int i = 0; i < listMuiLao.Count; i++)
            {
                listMuiLao[i].SetActive(false);
            }

            listMuiLao = new List<GameObject>();
        }
    }

}
