using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Gameplay.View
{
    /// <summary>
    /// Mission target of tokens collected and the count so far. The mission info panel shows only the
    /// target; the HUD shows "count/target" once the count is updated, e.g. "3/10".
    /// </summary>
    public class TokenView : MonoBehaviour, IViewModule
    {
        [SerializeField] private Text txtTarget;
        [SerializeField] private Text txtProgress;

        public void ShowTargetToken(int targetToken)
        {
            txtTarget.text = targetToken.ToString();
        }

        public void UpdateMissionTokenView(int collectedToken, int targetToken)
        {
            txtProgress.text = string.Format("{0}/{1}", collectedToken, targetToken);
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
