/*
 * Holds one hero's authored settings as a Unity asset: name, id, stat property config, default
 * weapon and skin, and the weapon types the hero may use. HeroDataManager reads the weapon and
 * skin defaults from it when it creates a hero's first save entry.
 */
using System.Collections.Generic;
using System.Linq;
using SYTENEX.Data.Character;
using UnityEngine;

public class HeroConfig : ScriptableObject
{
    [SerializeField] string heroName;
    [SerializeField] int heroId;
    [SerializeField] HeroPropertyConfig propertyConfig;
 
 
    [SerializeField] WeaponType defaultWeaponType;
    [SerializeField] int defaultWeaponId;
    [SerializeField] int defaultSkinId;
    [SerializeField] List<WeaponType> usableWeaponTypes = new List<WeaponType>();

    public string HeroName => heroName;
    public int HeroId => heroId;

    public HeroPropertyConfig PropertyConfig => propertyConfig;

    public WeaponType DefaultWeaponType => defaultWeaponType;

    public int DefaultWeaponId => defaultWeaponId;

    public int DefaultSkinId => defaultSkinId;

    /// <summary>
    /// Builds a new list on every read, so callers can change the result without altering the
    /// serialized list. CanUseWeapon also pays for this copy on each call.
    /// </summary>
    public List<WeaponType> UsableWeaponTypes
    {
        get
        {
            var usablesCopy = new List<WeaponType>();
            for (int i = 0; i < usableWeaponTypes.Count; i++)
            {
                usablesCopy.Add(usableWeaponTypes[i]);
            }

            return usablesCopy;
        }
    }

    public bool CanUseWeapon(WeaponType weaponType)
    {
        return UsableWeaponTypes.Contains(weaponType);
    }
    
    public Weapon CreateDefaultWeapon()
    {
        return new Weapon();
    }
}
