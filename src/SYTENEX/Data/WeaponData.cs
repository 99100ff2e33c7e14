/*
 * Serializable record of the player's weapons, holding one Weapon per WeaponType in weaponDict.
 * Each mutator looks the type up and returns silently when it is absent. Otherwise it changes a
 * local copy of the Weapon and writes that copy back into the dictionary. The stat and avatar
 * queries resolve a weapon config from the weapon collection by type and by the stored weapon's
 * id, or by the default id for GetPropStatByLevel.
 */
using System;
using System.Collections.Generic;
using SYTENEX.Data.Character;
using UnityEngine;

namespace SYTENEX.Data {
        
        #region Public Methods

        [Serializable]
        public class WeaponData : DataObject {
                #region Variables
                
                // data of owned weapons, each weapon in list is added after upgraded level from 0
                private Dictionary<WeaponType, List<Weapon>> weaponDictionary = new Dictionary<WeaponType, List<Weapon>>();
                /// <summary>
                /// OptionalField allows older saves that lack this field to still deserialize;
                /// weaponDict is then null until RestoreWeaponDict sets it empty.
                /// </summary>
                [System.Runtime.Serialization.OptionalField] 
                private Dictionary<WeaponType, Weapon> weaponDict = new Dictionary<WeaponType, Weapon>();
                #endregion

                #region Constructor

                public WeaponData () {
                        
                }

                [System.Runtime.Serialization.OnDeserialized]
                private void RestoreWeaponDict (System.Runtime.Serialization.StreamingContext context) {
                        // Runs after deserialization: a save without weaponDict leaves it null,
                        // and every lookup below would throw on it.
                        if (weaponDict == null) {
                                weaponDict = new Dictionary<WeaponType, Weapon>();
                        }
                }
                
                #endregion
                
                #region Methods

                public bool IsContainWeaponInListNew (WeaponType weaponType, int weaponId) {
                        
                        // Only the type is checked; weaponId is ignored, so any weapon stored for
                        // the type counts as present.
                        if (!weaponDict.ContainsKey(weaponType)) {
                                return false;
                        }
                        
                        return true;
                }

                public void AddWeapon (WeaponType weaponType, Weapon newWeapon)
                {
                        // Adds or replaces: a type holds at most one weapon, so a later call
                        // overwrites the earlier one.
                        if (!weaponDict.ContainsKey(weaponType)) {
                                weaponDict.Add(weaponType, newWeapon);
                        }
                        else {
                                weaponDict[weaponType] = newWeapon;
                        }
                }
                
                public bool IsWeaponAvailableNew (WeaponType weaponType, int weaponId) {
                        
                        // weaponId is not used; the result is the IsAvailable flag of the single
                        // weapon stored for the type, or false when the type is absent.
                        if (!weaponDict.ContainsKey(weaponType)) {
                                return false;
                        }
                        
                        var weapon = weaponDict[weaponType];
                        return weapon.IsAvailable;
                }
                
                public int GetHighestAvailableWeaponIdNew (WeaponType weaponType) {
                        return 0;
                }

                public void UnlockWeapon(WeaponType weaponType)
                {
                        if (!weaponDict.ContainsKey(weaponType))
                        {
                                return;
                        }
                        var weapon = weaponDict[weaponType];
                        weapon.IsAvailable = true;
                        // Writing the copy back makes the change stick even if Weapon is a value
                        // type.
                        weaponDict[weaponType] = weapon;
                }

                /// <summary>
                /// Call when a weapon is upgraded
                /// </summary>
                /// <param name="weaponType"></param>
                public void UpgradeLevelWeapon(WeaponType weaponType) {
                        if (!weaponDict.ContainsKey(weaponType)) {
                                return;
                        }
                        var weapon = weaponDict[weaponType];
                        // Level stops at WeaponConfig.MAX_LEVEL_CAP; a call at the cap changes
                        // nothing.
                        if (weapon.Level < WeaponConfig.MAX_LEVEL_CAP)
                        {
                                weapon.Level ++;
                                weaponDict[weaponType] = weapon;
                        }
                }
                
                public void UpgradeStarWeapon(WeaponType weaponType)
                {
                        if (!weaponDict.ContainsKey(weaponType))
                        {
                                return;
                        }
                        var weapon = weaponDict[weaponType];
                        
                        // Raising the star resets the level to 1, so level 7 at star 2 becomes
                        // level 1 at star 3; at MAX_STAR_CAP nothing changes, not even the level.
                        if (weapon.Star < WeaponConfig.MAX_STAR_CAP)
                        {
                                weapon.Level = 1;
                                weapon.Star++;
                                weaponDict[weaponType] = weapon;
                        }
                }

                public void UnlockSkin(WeaponType weaponType, int skinId)
                {
                        if (!weaponDict.ContainsKey(weaponType))
                        {
                                return;
                        }
                        var weapon = weaponDict[weaponType];
                        // skinId is added to the weapon's WeaponIdStatus collection before the
                        // weapon is written back.
                        weapon.WeaponIdStatus.Add(skinId);
                        weaponDict[weaponType] = weapon;
                }

                public Weapon GetWeapon(WeaponType weaponType) {
                        if (weaponDict.ContainsKey(weaponType)) {
                                return weaponDict[weaponType];
                        }
                        // Unlike the mutators, a missing type is an error here rather than a
                        // silent no-op.
                        throw new System.Exception("not exist weapon");
                }

                public float GetPropStat(BaseStatProperty prop, WeaponType weaponType)
                {
                        // Indexes the dictionary directly, so an absent type throws
                        // KeyNotFoundException.
                        var weapon = weaponDict[weaponType];
                        return ScriptableObjectData.WeaponCollection.GetWeaponConfig(weaponType, weapon.WeaponId).GetPropertyStatByLevel(prop, weapon.Level, weapon.Star);
                }
                
                public float GetPropStatByLevel(BaseStatProperty prop, WeaponType weaponType, int level, int star)
                {
                        // The stored weapon is not consulted: stats come from the default weapon
                        // id's config for the type, at the level and star given.
                        return ScriptableObjectData.WeaponCollection.GetWeaponConfig(weaponType, WeaponCollection.DEFAULT_WEAPON_ID).GetPropertyStatByLevel(prop, level, star);
                }

                public Sprite GetAvatarWeaponByStar(WeaponType weaponType, int star)
                {
                        // Indexes directly, so an absent type throws, as in GetPropStat.
                        var weapon = weaponDict[weaponType];
                        return ScriptableObjectData.WeaponCollection.GetWeaponConfig(weaponType, weapon.WeaponId).GetAvatarByStar(star);
                }
                #endregion
        }
        #endregion
}
