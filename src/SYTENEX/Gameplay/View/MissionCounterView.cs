using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Gameplay.View
{
    /// <summary>
    /// Mission target of a counted thing and the count so far. The mission info panel shows only
    /// the target; the HUD shows "count/target" once the count is updated, e.g. "3/10".
    /// </summary>
    public abstract class MissionCounterView : MonoBehaviour, IViewModule
    {
        [SerializeField] private Text txtTarget;
        [SerializeField] private Text txtProgress;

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

        protected void ShowTarget(int target)
        {
            txtTarget.text = target.ToString();
        }

        protected void ShowProgress(int count, int target)
        {
            txtProgress.text = string.Format("{0}/{1}", count, target);
        }
    }
}
