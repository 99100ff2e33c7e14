using System;

namespace SYTENEX.Combat
{
    /// <summary>
    /// The six combat stats. Crit rate, crit damage and dodge are points, which the stat manager
    /// turns into rates when a hit lands.
    /// </summary>
    [Serializable]
    public struct Stats
    {
        public float hp;
        public float atk;
        public float def;
        public float critChance;
        public float critDamage;
        public float dodge;

        /// <summary>
        /// Raises the stat named by the bonus by its ratio, in place: a ratio of 0.25 on 200 atk
        /// gives 250.
        /// </summary>
        public void GetBonusByRatio(BonusStatByRatio bonus)
        {
            switch (bonus.stat)
            {
                case BaseStatProperty.Attack:
                    atk += atk * bonus.ratio;
                    break;

                case BaseStatProperty.Defense:
                    def += def * bonus.ratio;
                    break;

                case BaseStatProperty.HP:
                    hp += hp * bonus.ratio;
                    break;

                case BaseStatProperty.CritRate:
                    critChance += critChance * bonus.ratio;
                    break;

                case BaseStatProperty.CritDamage:
                    critDamage += critDamage * bonus.ratio;
                    break;

                case BaseStatProperty.Dodge:
                    dodge += dodge * bonus.ratio;
                    break;
            }
        }
    }
}
