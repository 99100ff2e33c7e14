/*
 * Shows the daily login calendar, one slot per day up to DailyLoginRewardConfig.MAX_DAY. Each slot
 * is filled with its configured reward and wired to ClaimDailyLoginReward. ShowLoginStatus asks
 * RewardDataManager where the player stands, sets each slot to one of three status codes and moves
 * the shared highlight onto the claimable slot. A claim is recorded first and the slots redrawn.
 * The reward is then granted, shown and announced before the panel hides itself.
 */
using GameEvent;
using SYTENEX.Data;
using SYTENEX.Data.Quest;
using SYTENEX.Notification;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Entry.View
{
    public class DailyLoginPanel : MonoBehaviour
    {
        [SerializeField] private RectTransform highlight;
        /// <summary>
        /// Indexed by day minus one, so at least MAX_DAY entries are needed.
        /// </summary>
        [SerializeField] private DayRewardSlotView[] dailyRewardSlotViews;
        [SerializeField] private Vector2 normalSize = new Vector2(275, 265);
        [SerializeField] private Vector2 day7Size = new Vector2(288, 588);
        [SerializeField] private Vector2 offsetSize = new Vector2(26, 26);
        


        private void Awake()
        {
            ValidateUi();
            ShowDailyRewardData();
            ShowLoginStatus();
        }

        private void ValidateUi()
        {
        }

        private void ShowDailyRewardData()
        {
            for (int i = 0; i < DailyLoginRewardConfig.MAX_DAY; i++)
            {
                // Slot i holds day i + 1, so day numbers start at 1.
                var dayRewared = i + 1;
                dailyRewardSlotViews[i].ShowAssetIcon(ScriptableObjectData.DailyLoginRewardConfig.GetLoginReward(dayRewared), dayRewared);
                dailyRewardSlotViews[i].AddClaimLoginRewardListener(ClaimDailyLoginReward);
            }
        }

        private void ShowLoginStatus()
        {
            // When a reward day is due, earlier slots get status 1, the due slot gets status 2
            // plus the highlight, and later slots get 3. Example: next day 3 gives slots 0 and 1
            // status 1, slot 2 status 2, and slots 3 onward status 3.
            if (DataManager.Instance.RewardDataManager.IsPassedTheDailyRewardDay(TimeHelper.Now))
            {
                var dayRewared = DataManager.Instance.RewardDataManager.TheNexDailyRewardDay;
                for (int i = 0; i < (dayRewared-1); i++)
                {
                    dailyRewardSlotViews[i].ShowDayRewardStatus(1);
                }

                var rewardReadySlot = dailyRewardSlotViews[dayRewared - 1];
                rewardReadySlot.ShowDayRewardStatus(2);
                SetHighlight(rewardReadySlot.GetComponent<RectTransform>());

                for (int i = dayRewared; i < DailyLoginRewardConfig.MAX_DAY; i++)
                {
                    dailyRewardSlotViews[i].ShowDayRewardStatus(3);
                }
            }
            else
            {
                // Otherwise nothing is claimable, so the highlight is hidden. Slots up to the last
                // rewarded day get status 1 and the rest get 3; last day 2 marks slots 0 and 1.
                highlight.gameObject.SetActive(false);
                var lastDayRewared = DataManager.Instance.RewardDataManager.LastDailyRewardDay;
                for (int i = 0; i < lastDayRewared; i++)
                {
                    dailyRewardSlotViews[i].ShowDayRewardStatus(1);
                }

                for (int i = lastDayRewared; i < DailyLoginRewardConfig.MAX_DAY; i++)
                {
                    dailyRewardSlotViews[i].ShowDayRewardStatus(3);
                }
            }
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public void ClaimDailyLoginReward(int day)
        {
            // Availability is checked for the clicked day at the current time, so pressing a slot
            // that is not due only shows a toast.
            if (DataManager.Instance.RewardDataManager.IsDailyRewardAvailable(day, TimeHelper.Now))
            {    
                // The claim is recorded before the asset is granted, and ShowLoginStatus then
                // redraws from the new state.
                DataManager.Instance.RewardDataManager.ClaimDailyReward(day, TimeHelper.Now);
                ShowLoginStatus();
                
                var claimedItem = ScriptableObjectData.DailyLoginRewardConfig.GetLoginReward(day);
                DataManager.Instance.PlayerResourceManager.GainAsset(claimedItem, true,true);
                ScreenCover.ShowClaimRewardsPanel(new List<Data.AssetStruct>() { claimedItem });
                SetActive(false);
                EventDispatcher.Instance.Dispatch(new NotifyEvent(NotifyType.DailyReward));
                DataManager.Instance.GainQuestProcess(QuestId.ClaimVideoReward, 1);
            }
            else
            {
                ScreenCover.ShowToast("Daily reward is not available at the moment!");
            }
        }

        private void SetHighlight(RectTransform slot)
        {
            highlight.gameObject.SetActive(true);
            // Reparenting and zeroing anchoredPosition place the highlight at its anchors inside
            // the slot. Its size is the slot's plus offsetSize, so 275x265 plus 26x26 gives
            // 301x291.
            highlight.SetParent(slot);
            highlight.anchoredPosition = Vector2.zero;
            highlight.sizeDelta = slot.sizeDelta + offsetSize;            
        }
    }
}
