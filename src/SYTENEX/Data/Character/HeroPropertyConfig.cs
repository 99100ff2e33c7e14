/*
 * Defines how a hero's six base stats grow with property level. Each stat has a start value and a
 * raise base, and all six share one raise multiplier. GetPropertyStatLevel picks the pair for the
 * requested stat and passes it, with the level and max level, to
 * PropertyStatUtils.CalculatePropertyStat, which does the math. A static cache supplies display
 * names. OnValidate fills preview fields in the Unity inspector from the same formula, so values
 * can be checked while the asset is edited.
 */
using System;
using System.Collections.Generic;
using SYTENEX.Combat;
using UnityEngine;
using SYTENEX.Utilities;

namespace SYTENEX.Data.Character
{
    public class HeroPropertyConfig : ScriptableObject
    {
        public const int SUB_LEVEL_COUNT = 5;

        /// <summary>
        /// Static, so the names are shared by every config asset and each one is built at most once
        /// per run.
        /// </summary>
        static Dictionary<BaseStatProperty, string> propertyShowName = new Dictionary<BaseStatProperty, string>();

        /// <summary>
        /// Builds a name on the first request for a property and caches it. An enum value without a
        /// case throws before anything is cached, so it throws again on every later call.
        /// </summary>
        public static string GetPropertyShowName(BaseStatProperty property)
        {
            if (!propertyShowName.ContainsKey(property))
            {
                string showName = string.Empty;
                switch (property)
                {
                    case BaseStatProperty.Attack:
                        showName = "Attack";
                        break;

                    case BaseStatProperty.Defense:
                        showName = "Defense";
                        break;

                    case BaseStatProperty.HP:
                        showName = "HP";
                        break;

                    case BaseStatProperty.CritRate:
                        showName = "Crit rate point";
                        break;

                    case BaseStatProperty.CritDamage:
                        showName = "Crit damage point";
                        break;

                    case BaseStatProperty.Dodge:
                        showName = "Dodge point";
                        break;

                    default:
                        throw new NotImplementedException("missing property " + property);
                }

                propertyShowName.Add(property, showName);
            }

            return propertyShowName[property];
        }


        // stats
        [Header("Attack")] [SerializeField] float startAttackProp = 100;
        [SerializeField] float raiseAttackPropBase = 5;

        [Header("Defense")] [SerializeField] float startDefenseProp = 10;
        [SerializeField] float raiseDefensePropBase = 2;

        [Header("HP")] [SerializeField] float startHPProp = 100;
        [SerializeField] float raiseHPPropBase = 10;

        [Header("CritRate Point")] [SerializeField] float startCritRateProp = 100;
        [SerializeField] float raiseCritRatePropBase = 5;

        [Header("CritDamage Point")] [SerializeField] float startCritDmgProp = 100;
        [SerializeField] float raiseCritDmgProp = 5;

        [Header("Dodge")] [SerializeField] float startDodgeProp = 50;
        [SerializeField] float raiseDodgePropBase = 2;

        /// <summary>
        /// One multiplier serves all six stats, both at runtime and in the previews, so changing it
        /// rescales every stat curve at once.
        /// </summary>
        [Header("Raise Property Mul")] 
        [SerializeField] float raisePropStatMul = 1.05f;

        /// <summary>
        /// Inputs for a generic preview: testResult is computed from these instead of from any
        /// stat's own values.
        /// </summary>
        [Space(30)]
        [Header("Test")]
        [SerializeField] private int testStartProp = 100;
        [SerializeField] private int testRaisePropBase = 10;
        [SerializeField] private float testRaisePropStatMul = 1.05f;
        [SerializeField] private int testPropMaxLevel = 5;
        /// <summary>
        /// Output fields that OnValidate writes; anything typed into them is replaced on the next
        /// validation.
        /// </summary>
        [Space(30)]
        [Header("Test")]
        [SerializeField] float previewAttack = 0;
        [Space(10)]
        [SerializeField] float previewDefense = 0;
        [Space(10)]
        [SerializeField] float previewHP = 0;
        [Space(10)]
        [SerializeField] float previewCritRatePoint = 0;

        [SerializeField] float previewCritRate = 0;
        [Space(10)]
        [SerializeField] float previewCritDamagePoint = 0;
        [SerializeField] float previewCritDamage = 0;
        [Space(10)]
        [SerializeField] float previewDodge = 0;
        [SerializeField] float previewDodgeRate = 0;
        [SerializeField] int testPropLevel = 0;
        [Space(10)]
        [SerializeField] float testResult = 0;
        [SerializeField] float testTotalDamage = 0;
        [Space(20)]
        [SerializeField] float testAttack = 10000;
        [SerializeField] float testDef = 1000;
        [SerializeField] float testMul = 0.0006f;

        public static float DefMul => 0.00006f;

        /// <summary>
        /// Maps a stat to its start and raise fields and returns the computed value. The level and
        /// max are passed through unchecked, so any range rule is whatever CalculatePropertyStat
        /// applies. An enum value without a case throws NotImplementedException.
        /// </summary>
        public float GetPropertyStatLevel(BaseStatProperty prop, int propLevel, int propMaxLevel)
        {
            switch (prop)
            {
                case BaseStatProperty.Attack:
                    return PropertyStatUtils.CalculatePropertyStat(startAttackProp, raiseAttackPropBase, raisePropStatMul, propLevel, propMaxLevel);

                case BaseStatProperty.Defense:
                    return PropertyStatUtils.CalculatePropertyStat(startDefenseProp, raiseDefensePropBase, raisePropStatMul, propLevel, propMaxLevel);

                case BaseStatProperty.HP:
                    return PropertyStatUtils.CalculatePropertyStat(startHPProp, raiseHPPropBase, raisePropStatMul, propLevel, propMaxLevel);

                case BaseStatProperty.CritRate:
                    return PropertyStatUtils.CalculatePropertyStat(startCritRateProp, raiseCritRatePropBase, raisePropStatMul, propLevel, propMaxLevel);

                case BaseStatProperty.CritDamage:
                    return PropertyStatUtils.CalculatePropertyStat(startCritDmgProp, raiseCritDmgProp, raisePropStatMul, propLevel, propMaxLevel);

                case BaseStatProperty.Dodge:
                    return PropertyStatUtils.CalculatePropertyStat(startDodgeProp, raiseDodgePropBase, raisePropStatMul, propLevel, propMaxLevel);

                default:
                    throw new NotImplementedException("Missing Property " + prop);
            }
        }

        /// <summary>
        /// Unity calls OnValidate in the editor when the asset loads or a field changes; the
        /// context-menu entry runs it by hand.
        /// </summary>
        [ContextMenu("Calculate test case")]
        public void OnValidate()
        {
            // design eq show for attack, hp,def, etc
            previewAttack = PropertyStatUtils.CalculatePropertyStat(startAttackProp, raiseAttackPropBase, raisePropStatMul, testPropLevel, testPropMaxLevel);
            previewDefense = PropertyStatUtils.CalculatePropertyStat(startDefenseProp, raiseDefensePropBase, raisePropStatMul, testPropLevel, testPropMaxLevel);
            previewHP = PropertyStatUtils.CalculatePropertyStat(startHPProp, raiseHPPropBase, raisePropStatMul, testPropLevel, testPropMaxLevel);
            previewCritRatePoint = PropertyStatUtils.CalculatePropertyStat(startCritRateProp, raiseCritRatePropBase, raisePropStatMul, testPropLevel, testPropMaxLevel);
            // The rate preview is the point preview divided by a fixed divisor. The crit damage
            // and dodge previews below do the same with their own divisors.
            previewCritRate = (previewCritRatePoint / 7000f);

            previewCritDamagePoint = PropertyStatUtils.CalculatePropertyStat(startCritDmgProp, raiseCritDmgProp, raisePropStatMul, testPropLevel, testPropMaxLevel);
            previewCritDamage = (previewCritDamagePoint / 3300f);

            previewDodge = PropertyStatUtils.CalculatePropertyStat(startDodgeProp, raiseDodgePropBase, raisePropStatMul, testPropLevel, testPropMaxLevel);
            previewDodgeRate = (previewDodge / 2000f);

            testResult = PropertyStatUtils.CalculatePropertyStat(testStartProp, testRaisePropBase, testRaisePropStatMul, testPropLevel, testPropMaxLevel);
            // testAttack is overwritten with the attack preview on every run, so its inspector
            // value never reaches the damage formula.
            testAttack = previewAttack;
            // With x = testMul * testDef, 1 - x/(1+x) equals 1/(1+x). At the defaults x = 0.0006 *
            // 1000 = 0.6, so damage is attack / 1.6, and an attack preview of 1000 gives 625.
            testTotalDamage = testAttack * (1 - testMul * testDef / (1 + testMul * testDef));
        }
    }
}
