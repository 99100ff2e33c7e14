using System;

namespace SYTENEX.Combat
{
    /// <summary>
    /// One hit as the attacker sends it. Skills fill value and the crit points from their owner's
    /// stats; traps keep the serialized value. The stat manager that takes the hit applies crit,
    /// dodge and defense, and reports the damage dealt back to the source skill.
    /// </summary>
    [Serializable]
    public class Damage
    {
        public float value;
        /// <summary>
        /// The attacker's crit rate and crit damage points (Stats.critChance, Stats.critDamage).
        /// </summary>
        public float critChance;
        public float critDamage;
        /// <summary>
        /// Passed to the hit listeners of the character that takes it.
        /// </summary>
        public int priority;

        private ISkill source;

        public ISkill Source
        {
            get { return source; }
        }

        public void SetDamageSource(ISkill source)
        {
            this.source = source;
        }
    }
}
