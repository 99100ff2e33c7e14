using System;
using SYTENEX.Data.Quest;
using SYTENEX.UI;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Entry.Quest
{
    /// <summary>
    /// One daily quest: its name, reward and progress. The claim button shows only when the current
    /// target is reached and a target is left to claim; a click is reported to onClaimQuestReward.
    /// </summary>
    public class QuestSlotView : MonoBehaviour
    {
        [SerializeField] private RectTransform rectTrans;
        [SerializeField] private Text txtQuestName;
        [SerializeField] private Text txtQuestContent;
        [SerializeField] private Text txtProcess;
        [SerializeField] private Image imgProcess;
        [SerializeField] private AssetSlotView rewardSlot;
        [SerializeField] private GameObject btnClaim;
        [SerializeField] private GameObject claimedMark;

        /// <summary>
        /// Starts as an empty delegate so a click is valid before any listener is added.
        /// </summary>
        public Action<QuestSlotView> onClaimQuestReward = delegate { };

        /// <summary>
        /// The reward shown is the one of the target at achievedLevel, the next to be claimed.
        /// </summary>
        public void ShowQuestInfo(QuestConfig config, int achievedLevel)
        {
            txtQuestName.text = config.QuestName;
            rewardSlot.ShowAssetIcon(config.GetQuestTargetByIndex(achievedLevel).Reward, false);
        }

        public void SetParentAnchor(RectTransform parent)
        {
            rectTrans.SetParent(parent);
            // SetParent keeps world scale by default, so the local scale is reset to one.
            rectTrans.localScale = Vector3.one;
        }

        /// <summary>
        /// The content gets the current target at {0}, e.g. "Clear {0} story stages" with 3.
        /// Progress is shown as "process/target" with process capped at the target, e.g. 25 of 20
        /// shows "20/20".
        /// </summary>
        public void UpdateProcessContent(string content, int process, int target, bool isMaxAchieved)
        {
            txtQuestContent.text = string.Format(content, target);
            txtProcess.text = string.Format("{0}/{1}", Mathf.Min(process, target), target);
            imgProcess.fillAmount = (float)process / target;

            btnClaim.SetActive(!isMaxAchieved && process >= target);
            claimedMark.SetActive(isMaxAchieved);
        }

        public void ClaimQuestReward()
        {
            onClaimQuestReward(this);
        }
    }
}
