/*
 * Serializable record of the daily login reward streak and the rewarded-video counters, with the
 * day checks done through TimeHelper.IsPassedDay. A daily reward is granted only for the day that
 * follows the last claimed one, wrapping to 1 after DailyLoginRewardConfig.MAX_DAY, and only once
 * IsPassedDay reports a new day since the last claim.
 */
using System;
using System.Runtime.Serialization;
using GameEvent;

namespace SYTENEX.Data
{
    [Serializable]
    public class RewardData : DataObject
    {
        /// <summary>
        /// OptionalField lets files written without this field still deserialize.
        /// </summary>
        [OptionalField]
        int dailyWatchVideoReward;

        int lastDailyRewardDay;
        /// <summary>
        /// Both timestamps start at new DateTime(), the minimum value, until a claim is recorded.
        /// </summary>
        [OptionalField] DateTime lastTimeClaimVideoReward = new DateTime();
        DateTime lastTimeClaimDailyLoginReward = new DateTime();

        public DateTime NextFreeVideoRewardMoment
        {
            get;
            set;
        }

        public DateTime LastTimeClaimVideoReward
        {
            get { return lastTimeClaimVideoReward; }
            set
            {
                lastTimeClaimVideoReward = value;
            }
        }

        public bool IsPassedVideoRewardDay(DateTime currentDateTime)
        {
            return TimeHelper.IsPassedDay(LastTimeClaimVideoReward, currentDateTime);
        }

        public int DailyWatchVideoReward
        {
            get { return dailyWatchVideoReward; }
            set { dailyWatchVideoReward = value; }
        }

        /// <summary>
        /// Only the counter is cleared; the last claim time stays as it was.
        /// </summary>
        public void ResetVideoReward()
        {
            dailyWatchVideoReward = 0;
        }

        public bool IsPassedTheDailyRewardDay(DateTime currentDateTime)
        {
            return TimeHelper.IsPassedDay(lastTimeClaimDailyLoginReward, currentDateTime);
        }

        /// <summary>
        /// Example: after day 3 the next is 4; after MAX_DAY, or any larger value, it wraps to 1.
        /// With nothing claimed yet, 0 gives day 1.
        /// </summary>
        public int TheNexDailyRewardDay
        {
            get
            {
                var day = lastDailyRewardDay + 1;
                if (day > DailyLoginRewardConfig.MAX_DAY)
                    day = 1;

                return day;
            }
        }

        public int LastDailyRewardDay
        {
            get { return lastDailyRewardDay; }
        }

        /// <summary>
        /// A claim that is not available is ignored with no error, leaving both fields unchanged.
        /// </summary>
        public void ClaimDailyReward(int day, DateTime moment)
        {
            if (IsDailyRewardAvailable(day, moment))
            {
                lastDailyRewardDay = day;
                lastTimeClaimDailyLoginReward = moment;
            }
        }

        public bool IsDailyRewardAvailable(int day, DateTime moment)
        {
            return IsPassedTheDailyRewardDay(moment) && (day == TheNexDailyRewardDay);
        }
    }
}
