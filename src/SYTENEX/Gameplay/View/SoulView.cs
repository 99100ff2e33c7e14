using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Gameplay.View
{
    /// <summary>
    /// Mission target of souls collected and the count so far. The mission info panel shows only the
    /// target; the HUD shows "count/target" once the count is updated, e.g. "3/10".
    /// </summary>
    public class SoulView : MonoBehaviour, IViewModule
    {
        [SerializeField] private Text txtTarget;
        [SerializeField] private Text txtProgress;

        public void ShowTargetSoul(int targetSoul)
        {
            txtTarget.text = targetSoul.ToString();
        }

        public void UpdateMissionSoulView(int collectedSoul, int targetSoul)
        {
            txtProgress.text = string.Format("{0}/{1}", collectedSoul, targetSoul);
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
