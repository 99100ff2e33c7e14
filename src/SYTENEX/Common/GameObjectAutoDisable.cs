using UnityEngine;

namespace SYTENEX.Common
{
    public class GameObjectAutoDisable : MonoBehaviour
    {
        public float timeLife = -1f;

        /// <summary>
        /// Runs on each activation and drops a timer left from an earlier one; zero or negative
        /// lifetime never schedules disabling.
        /// </summary>
        private void OnEnable()
        {
            CancelInvoke(nameof(DisableObject));
            if(timeLife > 0f)
            {
                Invoke(nameof(DisableObject), timeLife);
            }
        }

        private void DisableObject()
        {
            gameObject.SetActive(false);
        }
    }
}
