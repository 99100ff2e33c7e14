/*
 * An asset listing one reward per login day plus a fallback reward, with constants for a day's
 * state.
 */
namespace SYTENEX.Data
{
    using UnityEngine;

    public class DailyLoginRewardConfig : ScriptableObject
    {
        public const int DAY_CLAIMED = 1;
        public const int DAY_AVAILABLE = 2;
        public const int DAY_PENDING = 3;


        public static int MAX_DAY = 7;
        [SerializeField] private AssetStruct defaultReward;
        [SerializeField] private AssetStruct[] loginRewards;

        public AssetStruct GetLoginReward(int day)
        {
            // Days count from 1. With seven rewards, day 1 gives loginRewards[0] and day 7 gives
            // loginRewards[6]; day 0, negative days and day 8 fall back to defaultReward.
            return day <= 0 || day > this.loginRewards.Length ? this.defaultReward : this.loginRewards[day - 1];
        }
    }
}
