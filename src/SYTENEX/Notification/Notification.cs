/*
 * Shows or hides a notification dot for one NotifyType. On enable it runs the matching DataManager
 * check at once, then listens for NotifyEvent and UpdateDotNotifyEvent. Each event just re-runs
 * the check, whatever it carries. OnDisable unsubscribes, so a disabled object is not refreshed.
 */
using System;
using GameEvent;
using SYTENEX.Data;
using UnityEngine;

namespace SYTENEX.Notification
{
    public class Notification : MonoBehaviour
    {
        [SerializeField] private NotifyType notifyType;
        [SerializeField] private GameObject notifyDot;
        private void OnEnable()
        {
            UpdateNotiStatus(null);
            GameEvent.EventDispatcher.Instance.AddListener<NotifyEvent>(OnNotifyEvent);
            GameEvent.EventDispatcher.Instance.AddListener<UpdateDotNotifyEvent>(UpdateNotiStatus);
        }

        private void UpdateNotiStatus(UpdateDotNotifyEvent @event)
        {
            notifyDot.SetActive(IsAvailableToNoti());
        }

        private void OnNotifyEvent(NotifyEvent @event)
        {
            UpdateNotiStatus(null);
        }
        private bool IsAvailableToNoti()
        {
            switch (notifyType)
            {
                case NotifyType.VideoReward:
                    {
                        return DataManager.Instance.RewardDataManager.IsAvailableVideoReward();
                    }
                case NotifyType.DailyReward:
                    {
                        // Daily reward availability is judged for the next reward day against the
                        // current local time.
                        int days = DataManager.Instance.RewardDataManager.TheNexDailyRewardDay;
                        return DataManager.Instance.RewardDataManager.IsDailyRewardAvailable(days, System.DateTime.Now);
                    }
                case NotifyType.UpgradeCharacterProperty:
                    {
                        return DataManager.Instance.HeroDataManager.IsAvailableToUpgrade();
                    }
                case NotifyType.DailyQuest:
                    {
                        return DataManager.Instance.DailyQuestManager.IsAvailableToAcquire();
                    }

                // Types without a case keep the dot hidden.
                default:
                    {
                        return false;
                    }
            }
        }

        private void OnDisable()
        {
            GameEvent.EventDispatcher eventDispatcher = GameEvent.EventDispatcher.Instance;
            // Pairs with the AddListener calls in OnEnable, so each enable/disable cycle leaves no
            // handler registered.
            if (eventDispatcher != null)
            {
                eventDispatcher.RemoveListener<NotifyEvent>(OnNotifyEvent);
                eventDispatcher.RemoveListener<UpdateDotNotifyEvent>(UpdateNotiStatus);
            }
        }
    }


}
