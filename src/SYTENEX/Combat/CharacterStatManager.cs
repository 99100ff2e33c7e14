using System;
using System.Collections.Generic;
using SYTENEX.Data.Character;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SYTENEX.Combat
{
    /// <summary>
    /// Health and the other stats of a character, and the target its soft body stands for. A hit
    /// is blocked while the shield is on, may be dodged, may crit, and is reduced by defense; the
    /// health it takes goes to the health, hit and run-out-of-health listeners.
    /// </summary>
    public class CharacterStatManager : MonoBehaviour, IImpactableObject
    {
        #region fields & properties

        /// <summary>
        /// Points per 1.0 of rate, from the design equations in HeroPropertyConfig: 7000 crit rate
        /// points are a sure crit, 3300 crit damage points add 100% to a crit, 2000 dodge points
        /// dodge every hit.
        /// </summary>
        protected const float CRIT_RATE_POINTS = 7000f;
        protected const float CRIT_DAMAGE_POINTS = 3300f;
        protected const float DODGE_POINTS = 2000f;

        /// <summary>
        /// Base stats and level growth; the stats are those of SpawnedLevel.
        /// </summary>
        [SerializeField] protected CharacterStatConfig statConfig;

        protected CharacterComponenManager componentManager;

        protected Stats originStats;
        protected Stats currentStats;
        protected List<BonusStatByRatio> bonusStatByRatios = new List<BonusStatByRatio>();

        protected bool isShieldEnabled;

        /// <summary>
        /// (current health, max health). A plain delegate so subclasses can invoke it; starts empty
        /// so it can be invoked with no subscribers.
        /// </summary>
        public Action<float, float> onHealthChanged = delegate { };
        protected Action<int> onHit = delegate { };
        protected Action onRunOutOfHealth = delegate { };

        /// <summary>
        /// Set by the spawners before Ready.
        /// </summary>
        public int SpawnedLevel { get; set; }

        public IComponentManager Components
        {
            get { return componentManager; }
        }

        public Stats CurrentStats
        {
            get { return currentStats; }
        }

        /// <summary>
        /// Current health over max health, 1 when full.
        /// </summary>
        public float HealthRate
        {
            get { return currentStats.hp / originStats.hp; }
        }

        #endregion

        #region API

        /// <summary>
        /// OnSpawn runs on every Ready, so a spawned or revived character starts with full health.
        /// </summary>
        public virtual void OnAwake(CharacterComponenManager componentManager)
        {
            this.componentManager = componentManager;
            this.componentManager.AddOnReadyListener(OnSpawn);
        }

        /// <summary>
        /// The stats are read here too, because the skills take their damage from them in their
        /// OnStart, which comes before the hero's first Ready.
        /// </summary>
        public virtual void OnStart()
        {
            GetStatFromConfig();
        }

        public virtual void OnReady()
        {
        }

        public virtual void OnWakeUp()
        {
        }

        public virtual void OnGoSleep()
        {
        }

        public void EnableShield(bool isEnable)
        {
            isShieldEnabled = isEnable;
        }

        public void AddOnHitListener(Action<int> listener)
        {
            onHit += listener;
        }

        public void AddRunOutOfHealthListener(Action listener)
        {
            onRunOutOfHealth += listener;
        }

        public void RemoveRunOutOfHealthListener(Action listener)
        {
            onRunOutOfHealth -= listener;
        }

        /// <summary>
        /// A character out of health takes no more hits. Shield, then dodge, then crit and
        /// defense: the health taken is value × (1 + crit damage rate on a crit) ×
        /// (1 - m·def / (1 + m·def)) with m = HeroPropertyConfig.DefMul.
        /// </summary>
        public virtual void GetDamaged(Damage damage)
        {
            if (currentStats.hp <= 0) return;

            DamageResult result = new DamageResult();
            if (isShieldEnabled)
            {
                result.isBlocked = true;
            }
            else if (Random.Range(0f, 1f) < currentStats.dodge / DODGE_POINTS)
            {
                result.isMiss = true;
            }
            else
            {
                result.value = damage.value;
                if (Random.Range(0f, 1f) < damage.critChance / CRIT_RATE_POINTS)
                {
                    result.isCrit = true;
                    result.value *= 1 + damage.critDamage / CRIT_DAMAGE_POINTS;
                }

                float defense = HeroPropertyConfig.DefMul * currentStats.def;
                result.value *= 1 - defense / (1 + defense);
            }

            CombatEffectManager.InvokeCharacterGetDamaged(componentManager, result);

            if (result.isBlocked || result.isMiss) return;

            currentStats.hp = Mathf.Max(0, currentStats.hp - result.value);
            if (damage.Source != null)
            {
                damage.Source.ReportTargetTakeDamage(result.value);
            }

            onHealthChanged(currentStats.hp, originStats.hp);

            // The hit that empties the health is reported as running out, not as a hit.
            if (currentStats.hp <= 0)
            {
                onRunOutOfHealth();
            }
            else
            {
                onHit(damage.priority);
            }
        }

        #endregion

        protected virtual void GetStatFromConfig()
        {
            originStats = statConfig.GetStatsOnLevel(SpawnedLevel);
            currentStats = originStats;
        }

        protected virtual void OnSpawn()
        {
            GetStatFromConfig();
        }
    }
}
