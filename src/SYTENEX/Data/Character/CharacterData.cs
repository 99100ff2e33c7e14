/*
 * Stores per-hero progress keyed by hero id, plus which hero is selected. CharacterData sends each
 * per-hero call through ValidateHeroData, which creates a default HeroData for an unknown id, so
 * its lookups never miss a key. HeroData keeps the per-property levels and a level cap. The cap
 * starts at 5 and grows by 5 only when every property already recorded has reached it. Reading
 * through these methods can add entries: asking about an unknown hero adds that hero, and asking
 * about an unseen property adds it at level 0.
 */
using System;
using System.Collections.Generic;
using SYTENEX.Data;
using UnityEngine;

namespace SYTENEX.Data.Character
{
    [Serializable]
    public class CharacterData : DataObject
    {
        /// <summary>
        /// OptionalField lets serialized data that lacks this field still load, leaving it at 0.
        /// </summary>
        [System.Runtime.Serialization.OptionalField]
        private int selectedHero;

        /// <summary>
        /// Maps hero id to that hero's progress. Entries come from InitHeroDataById, from
        /// AddHeroData, or implicitly from ValidateHeroData.
        /// </summary>
        private Dictionary<int, HeroData> heroDict = new Dictionary<int, HeroData>();

        /// <summary>
        /// Null data is ignored. Dictionary.Add throws if heroId is already present, unlike
        /// AddHeroData, which skips a duplicate.
        /// </summary>
        public void InitHeroDataById(int heroId, HeroData heroData)
        {
            if (heroData == null)
            {
                return;
            }

            if (heroDict == null)
            {
                heroDict = new Dictionary<int, HeroData>();
            }

            heroDict.Add(heroId, heroData);
        }

        public void SelectHero(int heroId)
        {
            selectedHero = heroId;
        }

        public int GetSelectedHero()
        {
            return selectedHero;
        }

        public void LevelUpProperty(BaseStatProperty property, int heroId)
        {
            ValidateHeroData(heroId);
            heroDict[heroId].LevelUpProperty(property);
        }

        public int GetPropertyLevel(BaseStatProperty property, int heroId)
        {
            ValidateHeroData(heroId);
            return heroDict[heroId].GetPropertyLevel(property);
        }

        public void PowerUpProperties(int heroId)
        {
            ValidateHeroData(heroId);
            heroDict[heroId].PowerUpProperties();
        }

        public int GetMaxPropertyLevel(int heroId)
        {
            ValidateHeroData(heroId);
            return heroDict[heroId].MaxPropertyLevel;
        }

        public bool IsAvailableToRaiseMaxLevelProperty(int heroId)
        {
            ValidateHeroData(heroId);
            return heroDict[heroId].IsAvailableToRaiseMaxLevelProperty();
        }

        public void RaiseMaxLevelProperty(int heroId)
        {
            ValidateHeroData(heroId);
            heroDict[heroId].RaiseMaxLevelProperty();
        }

        /// <summary>
        /// Inserts a fresh HeroData for an unknown id, with cap 5, no levels and default weapon and
        /// costume, so the indexer in each caller never throws. Even getters add the hero this way,
        /// and it then shows up in IsContainHeroData and GetAllHeroId.
        /// </summary>
        private void ValidateHeroData(int heroId)
        {
            if (!heroDict.ContainsKey(heroId))
            {
                var heroData = new HeroData();
                heroDict.Add(heroId, heroData);
            }
        }

        public bool IsContainHeroData(int heroId)
        {
            return heroDict.ContainsKey(heroId);
        }

        /// <summary>
        /// Keeps the first data stored for an id; a duplicate id or null data is silently ignored.
        /// </summary>
        public void AddHeroData(int heroId, HeroData heroData)
        {
            if (!heroDict.ContainsKey(heroId) && heroData != null)
            {
                heroDict.Add(heroId, heroData);
            }
        }

        public void SelectWeaponToUse(int heroId, WeaponType weaponType, int weaponId)
        {
            ValidateHeroData(heroId);
            heroDict[heroId].SelectWeapon(weaponType, weaponId);
        }

        public void EquipCostume(int heroId, int costumeId)
        {
            ValidateHeroData(heroId);
            heroDict[heroId].SelectCostume(costumeId);
        }

        public WeaponType GetSelectedWeaponType(int heroId)
        {
            ValidateHeroData(heroId);
            return heroDict[heroId].SelectedWeaponType;
        }

        public int GetSelectedWeaponId(int heroId)
        {
            ValidateHeroData(heroId);
            return heroDict[heroId].SelectedWeaponId;
        }

        public int GetSelectedCostume(int heroId)
        {
            ValidateHeroData(heroId);
            return heroDict[heroId].SelectedCostumeId;
        }

        /// <summary>
        /// Returns a new list of keys in dictionary order, including heroes added implicitly by any
        /// earlier call that went through ValidateHeroData.
        /// </summary>
        public List<int> GetAllHeroId()
        {
            var heroIdList = new List<int>();
            foreach (var data in heroDict)
            {
                heroIdList.Add(data.Key);
            }

            return heroIdList;
        }
    }

    [Serializable]
    public class HeroData
    {
        /// <summary>
        /// Level cap shared by every property of this hero; it starts at 5 and rises only in steps
        /// of 5.
        /// </summary>
        private int maxPropertyLevel;

        /// <summary>
        /// Only properties that were levelled or read are present, and absent ones are not checked
        /// by the raise logic.
        /// </summary>
        private Dictionary<BaseStatProperty, int> propertyLevel = new Dictionary<BaseStatProperty, int>();

        [System.Runtime.Serialization.OptionalField]
        private WeaponType selectedWeaponType;

        [System.Runtime.Serialization.OptionalField]
        private int selectedWeaponId;

        [System.Runtime.Serialization.OptionalField]
        private int selectedCostumeId;

        public HeroData()
        {
            maxPropertyLevel = 5;
        }

        public int MaxPropertyLevel => maxPropertyLevel;

        public WeaponType SelectedWeaponType => selectedWeaponType;

        public int SelectedWeaponId => selectedWeaponId;

        public int SelectedCostumeId => selectedCostumeId;

        /// <summary>
        /// Raises the cap by 5 when no recorded level is below it, the same rule as
        /// RaiseMaxLevelProperty. With levels {A:5, B:5} and cap 5 the cap becomes 10. With {A:5,
        /// B:4} nothing changes. With no recorded properties it rises.
        /// </summary>
        public void PowerUpProperties()
        {
            foreach (var data in propertyLevel)
            {
                if (data.Value < maxPropertyLevel)
                {
                    return;
                }
            }

            maxPropertyLevel += 5;
        }

        /// <summary>
        /// Adds one to the stored level, starting from 0 for a new property; the cap is not
        /// consulted here.
        /// </summary>
        public void LevelUpProperty(BaseStatProperty property)
        {
            VadilatePropertyData(property);
            int level = propertyLevel[property];
            level++;
            propertyLevel[property] = level;
        }

        /// <summary>
        /// Reading an unseen property records it at 0. From then on it keeps the cap from rising
        /// until that property reaches the cap.
        /// </summary>
        public int GetPropertyLevel(BaseStatProperty property)
        {
            VadilatePropertyData(property);
            return propertyLevel[property];
        }

        /// <summary>
        /// True when the dictionary is empty or every recorded level is at least the cap.
        /// </summary>
        public bool IsAvailableToRaiseMaxLevelProperty()
        {
            foreach (var level in propertyLevel)
            {
                if (level.Value < maxPropertyLevel)
                {
                    return false;
                }
            }

            return true;
        }

        public void RaiseMaxLevelProperty()
        {
            if (IsAvailableToRaiseMaxLevelProperty())
            {
                maxPropertyLevel += 5;
            }
        }

        private void VadilatePropertyData(BaseStatProperty property)
        {
            if (!propertyLevel.ContainsKey(property))
            {
                propertyLevel.Add(property, 0);
            }
        }

        public void SelectWeapon(WeaponType weaponType, int weaponId)
        {
            selectedWeaponType = weaponType;
            selectedWeaponId = weaponId;
        }

        public void SelectCostume(int costumeId)
        {
            selectedCostumeId = costumeId;
        }
    }
}
