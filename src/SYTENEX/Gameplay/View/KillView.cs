using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Gameplay.View
{
    /// <summary>
    /// Mission target of enemies killed and the count so far. The mission info panel shows only the
    /// target; the HUD shows "count/target" once the count is updated, e.g. "3/10".
    /// </summary>
    public class KillView : MonoBehaviour, IViewModule
    {
        [SerializeField] private Text txtTarget;
        [SerializeField] private Text txtProgress;

        public void ShowTargetKills(int targetKills)
        {
            txtTarget.text = targetKills.ToString();
        }

        public void UpdateKillsView(int kills, int targetKills)
        {
            txtProgress.text = string.Format("{0}/{1}", kills, targetKills);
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
    }
}
