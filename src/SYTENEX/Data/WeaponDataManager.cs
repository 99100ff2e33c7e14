/*
 * Front end for the player's weapon save: it wraps one WeaponData and saves after each change.
 * After loading, ValidateWeaponData makes sure the default weapon type holds an available weapon.
 * It also makes sure every type listed in the weapon collection has a weapon, creating missing
 * ones from config. Unlocking a type follows a rule in code rather than saved data: the sword is
 * always open, and the spear depends on chapter 1 points from the story data manager. Getters and
 * stat queries pass straight through to WeaponData.
 */
using System.Collections.Generic;
using SYTENEX.Data;
using SYTENEX.Data.Character;
using UnityEngine;

namespace SYTENEX.Data {
        #region Public Methods

        /// <summary>
        /// Owns the weapon save file; LoadData repairs the data against the weapon configs and
        /// saves the result, unless the file could not be read.
        /// </summary>
        public class WeaponDataManager {
                
                #region Constants
                
                private const string WEAPON_DATA_FILE = "WeaponData.binary";
                /// <summary>
                /// Both SaveData and LoadData use this file name.
                /// </summary>
                private const string WEAPON_DATA_FILE_NEW = "WeaponDataNew.binary";
                #endregion
                
                #region Variables

                private WeaponData weaponData = new WeaponData();

                #endregion
                
                #region Constructor

                public WeaponDataManager () {
                        
                }
                
                #endregion
                
                #region Methods

                public void SaveData () {
                        DataManager.SaveData(weaponData, WEAPON_DATA_FILE_NEW);
                }
                
                public void LoadData () {
                        try {
                                weaponData = DataManager.LoadData<WeaponData>(WEAPON_DATA_FILE_NEW);
                        }
                        catch {
                                // An unreadable file is left as it is: the defaults are used, not
                                // saved over it.
                                weaponData = new WeaponData();
                                ValidateWeaponData();
                                return;
                        }
                        
                        if (weaponData == null) {
                                weaponData = new WeaponData();
                        }
                        // Validation also runs on data read from the file, so a save that lacks a
                        // type listed in the collection gains that type's weapon.
                        ValidateWeaponData();
                        
                        // The save runs even when nothing changed, so a file that was read always
                        // matches the validated state.
                        SaveData();
                }

                private void ValidateWeaponData () {
                        // validate default weapon
                        if (!weaponData.IsWeaponAvailableNew(WeaponCollection.DEFAULT_WEAPON_TYPE, WeaponCollection.DEFAULT_WEAPON_ID)) {
                                weaponData.AddWeapon(WeaponCollection.DEFAULT_WEAPON_TYPE, ScriptableObjectData.WeaponCollection.GetDefaultWeapon(WeaponCollection.DEFAULT_WEAPON_TYPE));
                        }
                        
                        // The outer loop walks weapon types and the inner loop walks that type's
                        // configs. Because IsContainWeaponInListNew checks only the type, the
                        // first config of a missing type creates its weapon and the later configs
                        // of that type are skipped.
                        for (int i = 0; i < ScriptableObjectData.WeaponCollection.ListWeaponTypeConfigs.Count; i++)
                        {
                                List<WeaponConfig> listWeaponConfig = ScriptableObjectData.WeaponCollection.ListWeaponTypeConfigs[i].WeaponConfigs;
                                foreach (var weaponConfig in listWeaponConfig) {
                                        if (!weaponData.IsContainWeaponInListNew(
                                                ScriptableObjectData.WeaponCollection.ListWeaponTypeConfigs[i].WeaponType,
                                                weaponConfig.WeaponId)
                                        ) {
                                                // add the valid one
                                                Weapon weapon =
                                                        ScriptableObjectData.WeaponCollection
                                                                .CreateWeaponFromConfig(
                                                                        weaponConfig);
                                                weaponData.AddWeapon(weaponConfig.WeaponType, weapon);

                                        }
                                }
                        }
                }
                
                /// <summary>
                /// Call to get current weapon is unlocked or not
                /// </summary>
                /// <param name="weaponType"></param>
                /// <param name="weaponId"></param>
                /// <returns></returns>
                public bool IsWeaponAvailable (WeaponType weaponType, int weaponId) {
                        return weaponData.IsWeaponAvailableNew(weaponType, weaponId);
                }

                public int GetHighestAvailableWeaponId (WeaponType weaponType) {
                        return weaponData.GetHighestAvailableWeaponIdNew(weaponType);
                }

                public bool IsWeaponTypeUnlocked (WeaponType weaponType, bool isOpenPopup = false) {
                        switch (weaponType) {
                                case WeaponType.Sword:
                                        return true;
                                case WeaponType.Spear:
                                        int targetPoint = 36;
                                        // The spear is open only when GetChapterPoint(1) equals
                                        // targetPoint; the notify text uses the same variable, so
                                        // both change together.
                                        bool status = DataManager.Instance.StoryDataManager.GetChapterPoint(1) == targetPoint;
                                        if (!status && isOpenPopup)
                                        {
                                                // The notice appears only when the check fails and
                                                // the caller asked for a popup.
                                                ScreenCover.ShowNotify(string.Empty, string.Format("Get enough {0} stars in chapter I to unlock.", targetPoint), null);
                                        }
                                        return status;
                                default:
                                        // Any weapon type other than Sword and Spear throws.
                                        throw new System.ArgumentOutOfRangeException(nameof(weaponType), weaponType, null);
                        }
                }

                public void UnlockWeapon(WeaponType weaponType, int weaponId) {
                        // weaponId is not forwarded: the type's single weapon is unlocked and
                        // saved, and the "UnlockSpear" event is logged whatever the type.
                        weaponData.UnlockWeapon(weaponType);
                        SaveData();
                        GameAnalytics.LogEvent("UnlockSpear");
                }

                /// <summary>
                /// Call when a weapon upgraded
                /// </summary>
                /// <param name="weaponType"></param>
                public void UpgradeLevel (WeaponType weaponType)
                {
                        // Saves even when WeaponData ignored the call, at the level cap or for an
                        // absent type.
                        weaponData.UpgradeLevelWeapon(weaponType);
                        SaveData();
                }
                
                public void UpgradeStar (WeaponType weaponType)
                {
                        weaponData.UpgradeStarWeapon(weaponType);
                        SaveData();
                }
                
                public Weapon GetWeapon(WeaponType weaponType) {
                        // Throws for an absent type, as WeaponData.GetWeapon does.
                        return weaponData.GetWeapon(weaponType);
                }

                public float GetPropStat(BaseStatProperty prop, WeaponType weaponType)
                {
                        return weaponData.GetPropStat(prop, weaponType);
                }
                
                public float GetPropStatByLevel(BaseStatProperty prop, WeaponType weaponType, int level, int star)
                {
                        return weaponData.GetPropStatByLevel(prop, weaponType, level, star);
                }

                public Sprite GetAvatarWeaponByStar(WeaponType weaponType, int star)
                {
                        return weaponData.GetAvatarWeaponByStar(weaponType, star);
                }
                #endregion
        }
        #endregion
}
