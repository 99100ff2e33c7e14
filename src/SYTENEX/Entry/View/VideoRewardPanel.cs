/*
 * Lists the day's rewarded videos, lets the player watch the next one and pays its reward.
 * OnEnable resets the daily count when RewardDataManager reports a new day, redraws each unit's
 * reward, then calls ShowWatchStatus. ShowWatchStatus marks the watched units and enables only the
 * unit at the watched count, provided videos remain and the wait has passed. A unit's click plays
 * an ad, and only the ad's success callback reaches ClaimVideoReward. That method records the
 * watch, grants the reward, starts a wait after each full batch and notifies listeners, then
 * redraws.
 */
using System;
using GameEvent;
using SYTENEX.Data;
using SYTENEX.Data.Quest;
using SYTENEX.Notification;
using UnityEngine;

namespace SYTENEX.Entry.View
{
    /// <summary>
    /// The menu's rewarded videos: one unit per watch count of the day. Only the next count can be
    /// watched, and after every AvailableWatchEachTime watches only once DelayVideoReward has passed.
    /// </summary>
    public class VideoRewardPanel : MonoBehaviour
    {
        [SerializeField] private VideoRewardUnit[] videoRewardUnits;

        private void Awake()
        {
            // Unit i+1 is watch count i+1. Init adds its handler, so it is given once.
            for (int i = 0; i < videoRewardUnits.Length; i++)
            {
                videoRewardUnits[i].Init(i + 1, WatchVideoReward);
            }
        }

        private void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(() => gameObject.SetActive(false), gameObject);
            if (DataManager.Instance.RewardDataManager.IsPassedVideoRewardDay(TimeHelper.Now))
            {
                DataManager.Instance.RewardDataManager.ResetVideoReward();
            }

            // The units gave their reward slots back to the pool when hidden.
            for (int i = 0; i < videoRewardUnits.Length; i++)
            {
                videoRewardUnits[i].SetUpRewardView(ScriptableObjectData.VideoRewardConfig.GetVideoRewardByWatchCount(i + 1));
            }
            ShowWatchStatus();
        }

        private void ShowWatchStatus()
        {
            var rewardData = DataManager.Instance.RewardDataManager;
            var watched = rewardData.DailyWatchVideoReward;
            // Watching needs both a daily video still available and the end of any wait set after
            // a batch.
            var isWatchable = rewardData.IsAvailableVideoReward() && TimeHelper.Now >= rewardData.NextFreeVideoRewardMoment;
            for (int i = 0; i < videoRewardUnits.Length; i++)
            {
                videoRewardUnits[i].SetRewardStatus(i < watched);
                // Example: with 2 watched, units 0 and 1 show as claimed and only unit 2, watch
                // count 3, can be watched.
                videoRewardUnits[i].EnableWatchButton(isWatchable && i == watched);
            }
        }

        private void WatchVideoReward(int watchCount)
        {
            Action onFailed = () => ScreenCover.ShowToast("Failed to show ads!");
            // The same failure action is passed for both non-success callbacks; in those cases no
            // reward is paid and no count changes.
            AdsManager.ShowVideoRewardedAds(AdsManager.VIDEO_REWARD_ADS, () => ClaimVideoReward(watchCount), onFailed, onFailed);
        }

        private void ClaimVideoReward(int watchCount)
        {
            var rewardData = DataManager.Instance.RewardDataManager;
            var config = ScriptableObjectData.VideoRewardConfig;
            // Recorded first, so DailyWatchVideoReward below already includes this watch.
            rewardData.WatchVideoReward(TimeHelper.Now);

            var rewards = config.GetVideoRewardByWatchCount(watchCount).AssetStructs;
            DataManager.Instance.PlayerResourceManager.GainAssets(rewards);
            ScreenCover.ShowClaimRewardsPanel(rewards);
            DataManager.Instance.GainQuestProcess(QuestId.ClaimVideoReward, 1);
            GameAnalytics.LogVideoRewardEvent(watchCount);

            // Example: with AvailableWatchEachTime 3, the third and sixth watches each start a
            // wait of DelayVideoReward seconds.
            if (rewardData.DailyWatchVideoReward % config.AvailableWatchEachTime == 0)
            {
                rewardData.NextFreeVideoRewardMoment = TimeHelper.Now.AddSeconds(config.DelayVideoReward);
            }
            EventDispatcher.Instance.Dispatch(new NotifyEvent(NotifyType.VideoReward));
            ShowWatchStatus();
        }
    }
}
