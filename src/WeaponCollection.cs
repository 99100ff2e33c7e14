/*
 * Indexes weapon-type configs and builds starting Weapon records. Each lookup scans the list for
 * the first entry with a matching WeaponType and throws IndexOutOfRangeException when none
 * matches. GetWeaponConfig then hands the id search to that type config, which throws the same way
 * for an unknown id. GetDefaultWeapon and CreateWeaponFromConfig fill a fresh Weapon with the same
 * start level, star and skill entry, and differ only in availability.
 */
using System.Collections.Generic;
using SYTENEX.Data.Character;
using UnityEngine;

public class WeaponCollection : ScriptableObject
{
    /// <summary>
    /// These are static fields that are not readonly, so assigning DEFAULT_WEAPON_ID at run time
    /// changes which id GetDefaultWeapon requests.
    /// </summary>
    public static int DEFAULT_WEAPON_ID = 0;
    public static WeaponType DEFAULT_WEAPON_TYPE = WeaponType.Hero_1;

    [SerializeField] List<WeaponTypeConfig> listWeaponTypeConfigs;

    public List<WeaponTypeConfig> ListWeaponTypeConfigs => listWeaponTypeConfigs;

    public WeaponTypeConfig GetWeaponTypeConfig(WeaponType weaponType)
    {
        // Only the first matching type is returned, so a duplicate type later in the list is never
        // reached.
        for (int i = 0; i < ListWeaponTypeConfigs.Count; i++)
        {
            if (ListWeaponTypeConfigs[i].WeaponType == weaponType)
            {
                return ListWeaponTypeConfigs[i];
            }
        }

        throw new System.IndexOutOfRangeException("There is no weapon with type " + weaponType);
    }

    public WeaponConfig GetWeaponConfig(WeaponType weaponType, int weaponId)
    {
        for (int i = 0; i < ListWeaponTypeConfigs.Count; i++)
        {
            if (ListWeaponTypeConfigs[i].WeaponType == weaponType)
            {
                return ListWeaponTypeConfigs[i].GetWeaponConfigById(weaponId);
            }
        }

        throw new System.IndexOutOfRangeException("There is no weapon with type " + weaponType);
    }

    public Sprite GetWeaponTypeIcon(WeaponType weaponType)
    {
        for (int i = 0; i < ListWeaponTypeConfigs.Count; i++)
        {
            if (ListWeaponTypeConfigs[i].WeaponType == weaponType)
            {
                return ListWeaponTypeConfigs[i].WeaponImageIcon;
            }
        }

        throw new System.IndexOutOfRangeException("There is no weapon with type " + weaponType);
    }

    /// <summary>
    /// Throws if the type or DEFAULT_WEAPON_ID is missing. Unlike CreateWeaponFromConfig, the
    /// weapon returned here is marked available.
    /// </summary>
    public Weapon GetDefaultWeapon(WeaponType weaponType)
    {
        Weapon weapon = new Weapon();

        WeaponConfig weaponConfig = GetWeaponConfig(weaponType, DEFAULT_WEAPON_ID);
        weapon.IsAvailable = true;
        weapon.Level = WeaponConfig.START_LEVEL;
        weapon.Star = WeaponConfig.START_STAR;
        weapon.SkillLevel = new Dictionary<int, int>();
        // Seeds skill index 0 at level 0. The key cannot clash because the dictionary was created
        // on the line above.
        weapon.SkillLevel.Add(0, 0);
        // The id comes from the config found, and it equals DEFAULT_WEAPON_ID because the lookup
        // matched on it.
        weapon.WeaponId = weaponConfig.WeaponId;
        return weapon;
    }

    public Weapon CreateWeaponFromConfig(WeaponConfig weaponConfig)
    {
        Weapon weapon = new Weapon();
        // Weapons built from a config start locked. The config's IsUnlockByDefault flag is not
        // read here.
        weapon.IsAvailable = false;
        weapon.Level = WeaponConfig.START_LEVEL;
        weapon.Star = WeaponConfig.START_STAR;
        weapon.SkillLevel = new Dictionary<int, int>();
        weapon.SkillLevel.Add(0, 0);
        weapon.WeaponId = weaponConfig.WeaponId;
        return weapon;
    }
}
