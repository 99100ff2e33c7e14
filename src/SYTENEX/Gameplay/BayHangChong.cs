/*
 * Spawns a row of pooled objects to the trap's right when any collider first enters its trigger.
 * After delayActive, one object appears every offsetActive seconds until soLuong have been
 * attempted, and a sound plays with each. When the player revives, a triggered trap cancels
 * pending spawns, deactivates what it spawned and can fire again.
 */
using System.Collections.Generic;
using UnityEngine;
using SYTENEX.Common.Pooling;

namespace SYTENEX.Gameplay
{
    public class BayHangChong : MonoBehaviour
    {
        public ObjectPoolItem muiChongItem;
        bool isActive;
        /// <summary>
        /// Counts spawn attempts, including ones where the pool returned null, so the row always
        /// stops after soLuong ticks.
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

        List<GameObject> listMuiChong = new List<GameObject>();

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

        /// <summary>
        /// Later entries are ignored until a revival resets the trap.
        /// </summary>
        void OnTriggerEnter2D(Collider2D collision)
        {
            if (isActive)
            {
                return;
            }

            isActive = true;

            InvokeRepeating("Raise", delayActive, offsetActive);
        }

        /// <summary>
        /// The tick after the last spawn only cancels the repetition. With the defaults, counter 3
        /// places an object at offsetX 1 + distance 1 × 3 = 4 units right of the trap, and the last
        /// one (counter 14) lands at 15.
        /// </summary>
        void Raise()
        {
            if (counter == soLuong)
            {
                CancelInvoke("Raise");
                return;
            }

            GameObject go = ObjectPooler.Instance.GetPooledObject(muiChongItem);
            if (go != null)
            {
                go.transform.position = this.transform.position
                    + Vector3.right * offsetX
                    + Vector3.right * distance * counter;
                go.SetActive(true);
                listMuiChong.Add(go);
            }

            counter++;

            SoundManager.Instance.PlayOneShot(soundTrap);
        }

        void ResetTrap()
        {
            counter = 0;
            CancelInvoke("Raise");
            isActive = false;

            for (int i = 0; i < listMuiChong.Count; i++)
            {
                listMuiChong[i].SetActive(false);
            }

            listMuiChong = new List<GameObject>();
        }
    }

}
