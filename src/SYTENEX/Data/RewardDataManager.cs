/*
 * Wraps RewardData with persistence to a binary file, saving after the calls that change it.
 * rewardData starts null, so LoadData must run before any other member, otherwise they throw
 * NullReferenceException. Video-reward availability is read from AdsManager rather than from
 * stored data.
 */
using System;
using GameEvent;

namespace SYTENEX.Data
{
    public class RewardDataManager
    {
        const string REWARD_DATA_PATH = "RewardData.binary";

        RewardData rewardData;

        public void SaveData()
        {
            DataManager.SaveData(rewardData, REWARD_DATA_PATH);
        }

        /// <summary>
        /// A failed or null load starts a new RewardData and writes it out straight away.
        /// </summary>
        public void LoadData()
        {
            try
            {
                rewardData = DataManager.LoadData<RewardData>(REWARD_DATA_PATH);
            }
            catch
            {
                rewardData = new RewardData();
                SaveData();
                return;
            }

            if (rewardData == null)
            {
                rewardData = new RewardData();
                SaveData();
            }
        }

        #region Video Reward

        /// <summary>
        /// The setter saves immediately.
        /// </summary>
        public DateTime NextFreeVideoRewardMoment
        {
            get { return rewardData.NextFreeVideoRewardMoment; }
            set
            {
                rewardData.NextFreeVideoRewardMoment = value;
                SaveData();
            }
        }

        /// <summary>
        /// Unlike NextFreeVideoRewardMoment, setting this does not save; the value reaches the file
        /// only with a later SaveData call.
        /// </summary>
        public int DailyWatchVideoReward
        {
            get { return rewardData.DailyWatchVideoReward; }
            set { rewardData.DailyWatchVideoReward = value; }
        }

        public bool IsAvailableVideoReward()
        {
            return AdsManager.IsVideoRewardAvailable();
        }

        /// <summary>
        /// Records the claim time and increments the daily count, then writes both in one save.
        /// </summary>
        public void WatchVideoReward(DateTime moment)
        {
            rewardData.LastTimeClaimVideoReward = moment;
            rewardData.DailyWatchVideoReward++;
            SaveData();
        }

        public void ResetVideoReward()
        {
            rewardData.ResetVideoReward();
            SaveData();
        }

        public DateTime LastTimeClaimVideoReward()
        {
            return rewardData.LastTimeClaimVideoReward;
        }

        public bool IsPassedVideoRewardDay(DateTime currentDateTime)
        {
            return rewardData.IsPassedVideoRewardDay(currentDateTime);
        }
        #endregion

        public bool IsPassedTheDailyRewardDay(DateTime currentDateTime)
        {
            return rewardData.IsPassedTheDailyRewardDay(currentDateTime);
        }

        public bool IsDailyRewardAvailable(int day, DateTime moment)
        {
            return rewardData.IsDailyRewardAvailable(day, moment);
        }

        public int LastDailyRewardDay
        {
            get { return rewardData.LastDailyRewardDay; }
        }

        public int TheNexDailyRewardDay
        {
            get { return rewardData.TheNexDailyRewardDay; }
        }

        /// <summary>
        /// Saves even when the claim was refused, rewriting unchanged data.
        /// </summary>
        public void ClaimDailyReward(int day, DateTime moment)
        {
            rewardData.ClaimDailyReward(day, moment);
            SaveData();
        }
    }
}
