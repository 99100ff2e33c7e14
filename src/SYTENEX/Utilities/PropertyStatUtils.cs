using UnityEngine;

namespace SYTENEX.Utilities
{
    /// <summary>
    /// Stat growth shared by hero properties, enemy stats and weapons.
    /// </summary>
    public static class PropertyStatUtils
    {
        /// <summary>
        /// Each level adds the raise value and then multiplies by raiseMul, so with start 100,
        /// raise 10 and multiplier 1.05, level 1 gives (100 + 10) * 1.05 = 115.5 and level 2
        /// gives (115.5 + 10) * 1.05 = 131.775. The level counts only up to maxLevel.
        /// </summary>
        public static float CalculatePropertyStat(float startValue, float raiseValue, float raiseMul, int level, int maxLevel)
        {
            int cappedLevel = Mathf.Min(level, maxLevel);
            float value = startValue;

            for (int i = 0; i < cappedLevel; i++)
            {
                value = (value + raiseValue) * raiseMul;
            }

            return value;
        }

        /// <summary>
        /// Levels add the raise value linearly, each passed star counting its maxLevelCap levels (a
        /// star raise starts the level again at 1, so it never lowers the stat), and each star
        /// multiplies the result by raiseMul; level and star count only up to maxLevelCap. With
        /// start 100, raise 5, multiplier 1.8, cap 20, level 4 and star 1: (100 + 5 * 24) * 1.8 = 396.
        /// </summary>
        public static float CalculatePropertyStatWeapon(float startValue, float raiseValue, float raiseMul, int level, int star, int maxLevelCap)
        {
            int cappedLevel = Mathf.Min(level, maxLevelCap);
            int cappedStar = Mathf.Min(star, maxLevelCap);

            return (startValue + raiseValue * (cappedLevel + cappedStar * maxLevelCap)) * (float)System.Math.Pow(raiseMul, cappedStar);
        }
    }
}
