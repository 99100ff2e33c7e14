using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Gameplay.View
{
    /// <summary>
    /// Timer of the run and the mission's time target, both as minutes:seconds, e.g. 75 shows
    /// "01:15". The mission info panel uses only the target.
    /// </summary>
    public class TimeView : MonoBehaviour, IViewModule
    {
        [SerializeField] private Text txtGameTimer;
        [SerializeField] private Text txtTimeTarget;

        public void UpdateGameTimer(int timeInSec)
        {
            txtGameTimer.text = FormatTime(timeInSec);
        }

        public void ShowTimeTarget(int targetTimeInSec)
        {
            txtTimeTarget.text = FormatTime(targetTimeInSec);
        }

        public void EnableView(bool isEnable)
        {
            gameObject.SetActive(isEnable);
        }

        /// <summary>
        /// Left empty; this view does not reorder itself.
        /// </summary>
        public void SetSiblingIndex(int index)
        {
        }

        private static string FormatTime(int timeInSec)
        {
            return string.Format("{0:00}:{1:00}", timeInSec / 60, timeInSec % 60);
        }
    }
}
