/*
 * Keeps per-hero progress in one CharacterData object that is loaded from and written to a binary
 * file through DataManager. Most calls first run ValidateHeroData, which adds an entry built from
 * the hero's HeroConfig defaults when none exists, and then read or change CharacterData. Every
 * method that changes it saves the whole object at once. Stat values come from passing the stored
 * property levels to the hero's HeroPropertyConfig. LoadData has to run before any other call;
 * DataManager's HeroDataManager property does this when it first creates the object.
 */
using System;
using System.Collections.Generic;
using SYTENEX.Combat;
using SYTENEX.Data.Character;
using SYTENEX.Notification;

namespace SYTENEX.Data.Character
{
    public class HeroDataManager
    {
        /// <summary>
        /// The hero seeded when no save exists, the default argument of PowerUpProperties, and the
        /// only hero IsAvailableToUpgrade checks.
        /// </summary>
        public const int DEFAULT_HERO_ID = 0;
        const string CHARACTER_DATA_FILE = "CharacterData.binary";

        /// <summary>
        /// Holds an empty CharacterData until LoadData replaces it. All heroes live in this one
        /// object, so each save rewrites every hero.
        /// </summary>
        CharacterData characterData = new CharacterData();

        public HeroDataManager()
        {
        }

        public void SaveData()
        {
            DataManager.SaveData(characterData, CHARACTER_DATA_FILE);
        }

        /// <summary>
        /// A loaded object is used as it is, even if the default hero is absent; ValidateHeroData
        /// adds heroes lazily later.
        /// </summary>
        public void LoadData()
        {
            try
            {
                characterData = DataManager.LoadData<CharacterData>(CHARACTER_DATA_FILE);
            }
            catch
            {
                // An unreadable file is left as it is: the defaults are used, not saved over it.
                characterData = new CharacterData();
                characterData.InitHeroDataById(DEFAULT_HERO_ID, CreateHeroDataInstance(DEFAULT_HERO_ID));
                return;
            }

            // DataManager.LoadData returns null when no file exists yet. A first run therefore
            // lands here, seeds the default hero and writes the file right away.
            if (characterData == null)
            {
                characterData = new CharacterData();
                characterData.InitHeroDataById(DEFAULT_HERO_ID, CreateHeroDataInstance(DEFAULT_HERO_ID));
                SaveData();
                return;
            }
        }

        /// <summary>
        /// Stores the choice and saves without calling ValidateHeroData, so selecting a hero does
        /// not create its entry.
        /// </summary>
        public void SelectHero(int heroId)
        {
            characterData.SelectHero(heroId);
            SaveData();
        }

        public int GetSelectedHero()
        {
            return characterData.GetSelectedHero();
        }

        public void LevelUpProperty(BaseStatProperty property, int heroId)
        {
            ValidateHeroData(heroId);
            characterData.LevelUpProperty(property, heroId);
            SaveData();
        }

        public void PowerUpProperties(int heroId = DEFAULT_HERO_ID)
        {
            ValidateHeroData(heroId);
            characterData.PowerUpProperties(heroId);
            SaveData();
        }

        public int GetPropertyLevel(BaseStatProperty property, int heroId)
        {
            ValidateHeroData(heroId);
            return characterData.GetPropertyLevel(property, heroId);
        }

        public int GetMaxPropertyLevel(int heroId)
        {
            ValidateHeroData(heroId);
            return characterData.GetMaxPropertyLevel(heroId);
        }

        public bool IsAvailableToRaiseMaxLevelProperty(int heroId)
        {
            ValidateHeroData(heroId);
            return characterData.IsAvailableToRaiseMaxLevelProperty(heroId);
        }

        public void RaiseMaxLevelProperty(int heroId)
        {
            ValidateHeroData(heroId);
            characterData.RaiseMaxLevelProperty(heroId);
            SaveData();
        }

        public Stats GetHeroStats(int heroId)
        {
            return GetHeroStatsByProperties(heroId);
        }

        /// <summary>
        /// The bonus ratios come from the skin the hero wears. GetSelectedCostumeId validates the
        /// hero and supplies the skin id, and the list is taken straight from that skin's config.
        /// </summary>
        public List<BonusStatByRatio> GetBonusStatByRatios(int heroId)
        {
            int skinId = this.GetSelectedCostumeId(heroId);

            SkinCharacterConfig skinConfig =
                ScriptableObjectData.SkinCharacterCollection.GetSkinConfigById(heroId, skinId);

            return skinConfig.ListBonusStatByRatio;
        }

        /// <summary>
        /// Reads the hero's current max level and the level of each of the six properties. It then
        /// asks the property config for each stat at that level under that max. The config is
        /// fetched before validation and depends only on the id.
        /// </summary>
        Stats GetHeroStatsByProperties(int heroId)
        {
            HeroPropertyConfig propertyConfig = ScriptableObjectData.GetHeroConfig(heroId).PropertyConfig;
            ValidateHeroData(heroId);
            int maxPropLevel = characterData.GetMaxPropertyLevel(heroId);
            int atkPropLevel = characterData.GetPropertyLevel(BaseStatProperty.Attack, heroId);
            int defPropLevel = characterData.GetPropertyLevel(BaseStatProperty.Defense, heroId);
            int hpPropLevel = characterData.GetPropertyLevel(BaseStatProperty.HP, heroId);
            int critPropLevel = characterData.GetPropertyLevel(BaseStatProperty.CritRate, heroId);
            int critDmgPropLevel = characterData.GetPropertyLevel(BaseStatProperty.CritDamage, heroId);
            int dodgePropLevel = characterData.GetPropertyLevel(BaseStatProperty.Dodge, heroId);

            return new Stats
            {
                atk = propertyConfig.GetPropertyStatLevel(BaseStatProperty.Attack, atkPropLevel, maxPropLevel),
                def = propertyConfig.GetPropertyStatLevel(BaseStatProperty.Defense, defPropLevel, maxPropLevel),
                hp = propertyConfig.GetPropertyStatLevel(BaseStatProperty.HP, hpPropLevel, maxPropLevel),
                critChance = propertyConfig.GetPropertyStatLevel(BaseStatProperty.CritRate, critPropLevel, maxPropLevel),
                critDamage =
                    propertyConfig.GetPropertyStatLevel(BaseStatProperty.CritDamage, critDmgPropLevel, maxPropLevel),
                dodge = propertyConfig.GetPropertyStatLevel(BaseStatProperty.Dodge, dodgePropLevel, maxPropLevel),
            };
        }

        /// <summary>
        /// Ignores saved progress and creates no hero entry. Each stat is computed as level
        /// maxPropLevel out of maxPropLevel, so the default argument gives level 5 of 5.
        /// </summary>
        public Stats GetHeroStatsAtMaxLevelProperties(int heroId, int maxPropLevel = 5)
        {
            HeroPropertyConfig propertyConfig = ScriptableObjectData.GetHeroConfig(heroId).PropertyConfig;

            return new Stats
            {
                atk = propertyConfig.GetPropertyStatLevel(BaseStatProperty.Attack, maxPropLevel, maxPropLevel),
                def = propertyConfig.GetPropertyStatLevel(BaseStatProperty.Defense, maxPropLevel, maxPropLevel),
                hp = propertyConfig.GetPropertyStatLevel(BaseStatProperty.HP, maxPropLevel, maxPropLevel),
                critChance = propertyConfig.GetPropertyStatLevel(BaseStatProperty.CritRate, maxPropLevel, maxPropLevel),
                critDamage =
                    propertyConfig.GetPropertyStatLevel(BaseStatProperty.CritDamage, maxPropLevel, maxPropLevel),
                dodge = propertyConfig.GetPropertyStatLevel(BaseStatProperty.Dodge, maxPropLevel, maxPropLevel),
            };
        }

        /// <summary>
        /// Tells whether the default hero has any upgrade the player can pay for now. It first
        /// tries raising the max level, which needs both the asset for the current max and
        /// CharacterData's own permission. If that fails, it walks every BaseStatProperty value and
        /// returns true at the first property below the max whose gold, chaos material and material
        /// costs are all available.
        /// </summary>
        public bool IsAvailableToUpgrade()
        {
            bool isAvailable = false;
            var heroId = DEFAULT_HERO_ID;
            int maxPropLevel = DataManager.Instance.HeroDataManager.GetMaxPropertyLevel(heroId);
            var assetRaiseMaxLevel = ScriptableObjectData.PropertyUpgradeConfig.GetAssetRaiseMaxLevelRequire(maxPropLevel);
            var canRaiseMax = DataManager.Instance.PlayerResourceManager.IsAssetAvailable(assetRaiseMaxLevel, false);
            isAvailable = canRaiseMax && IsAvailableToRaiseMaxLevelProperty(heroId);
            if (isAvailable) return true;

            var upgradeConfig = ScriptableObjectData.PropertyUpgradeConfig;
            foreach (BaseStatProperty stat in Enum.GetValues(typeof(BaseStatProperty)))
            {
                var currLevel = GetPropertyLevel(stat, heroId);
                // A property already at the max cannot rise, so its costs are not checked. With a
                // max of 5, a property at 5 is skipped and one at 3 is priced for level 3.
                if (currLevel >= maxPropLevel) continue;
                var requireGold = upgradeConfig.GetAssetUpgradeRequire(stat, currLevel, maxPropLevel);
                var chaosNeed = upgradeConfig.GetChaosMaterialNeed(currLevel, maxPropLevel);
                var materialNeed = upgradeConfig.GetMaterialNeed(stat, currLevel, maxPropLevel);
                var canUpgrade = DataManager.Instance.PlayerResourceManager.IsAssetAvailable(requireGold, false)
                                 && DataManager.Instance.PlayerResourceManager.IsAssetAvailable(chaosNeed, false)
                                 && DataManager.Instance.PlayerResourceManager.IsAssetAvailable(materialNeed, false);
                if (canUpgrade) return true;
            }

            return false;
        }

        /// <summary>
        /// Adds the fresh entry in memory only, and the next call that saves writes it to disk.
        /// Read-only calls such as GetPropertyLevel can therefore grow the data without saving it.
        /// </summary>
        private void ValidateHeroData(int heroId)
        {
            if (!characterData.IsContainHeroData(heroId))
            {
                var heroData = CreateHeroDataInstance(heroId);
                characterData.AddHeroData(heroId, heroData);
            }
        }

        /// <summary>
        /// A new hero starts with the weapon type, weapon id and skin set as defaults in its
        /// HeroConfig.
        /// </summary>
        private HeroData CreateHeroDataInstance(int heroId)
        {
            HeroData heroData = new HeroData();
            HeroConfig heroConfig = ScriptableObjectData.GetHeroConfig(heroId);
            heroData.SelectWeapon(heroConfig.DefaultWeaponType, heroConfig.DefaultWeaponId);
            heroData.SelectCostume(heroConfig.DefaultSkinId);
            return heroData;
        }

        public void SelectWeaponToUse(int heroId, WeaponType weaponType, int weaponId)
        {
            ValidateHeroData(heroId);
            characterData.SelectWeaponToUse(heroId, weaponType, weaponId);
            SaveData();
        }

        public void EquipCostume(int heroId, int costumeId)
        {
            ValidateHeroData(heroId);
            characterData.EquipCostume(heroId, costumeId);
            SaveData();
        }

        public WeaponType GetSelectedWeaponType(int heroId)
        {
            ValidateHeroData(heroId);
            return characterData.GetSelectedWeaponType(heroId);
        }

        public int GetSelectedWeaponId(int heroId)
        {
            ValidateHeroData(heroId);
            return characterData.GetSelectedWeaponId(heroId);
        }

        public int GetSelectedCostumeId(int heroId)
        {
            ValidateHeroData(heroId);
            return characterData.GetSelectedCostume(heroId);
        }

        /// <summary>
        /// Returns only the ids already in CharacterData, including any that ValidateHeroData added
        /// in memory.
        /// </summary>
        public List<int> GetAllHeroId()
        {
            return characterData.GetAllHeroId();
        }
    }
}
