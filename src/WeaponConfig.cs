/*
 * Defines one weapon as an editor asset: its identity, unlock data, visuals, skins, avatars for
 * each star, and base and growth values for three stats. Stat values come from
 * PropertyStatUtils.CalculatePropertyStatWeapon, which is given the stat's start and raise values
 * together with the shared multiplier and level cap. WeaponCollection reads START_LEVEL and
 * START_STAR from here when it creates new weapons.
 */
using System.Collections.Generic;
using SYTENEX.Data;
using UnityEngine;
using SYTENEX.Utilities;

public class WeaponConfig : ScriptableObject
{
    [Header("Description weapon")]
    [SerializeField] WeaponType weaponType;
    [SerializeField] int weaponId;
    [SerializeField] string weaponName;
    [SerializeField] string weaponDesc;
    [SerializeField] bool isUnlockByDefault;
    [SerializeField] AssetStruct unlockPrice;
    [SerializeField] Sprite texture;
    [SerializeField] List<WeaponSkinConfig> weaponSkinList;

    [Header("Avatar")]
    [SerializeField] List<Sprite> avatarListByStar;

    public const int START_LEVEL = 0;
    public const int START_STAR = 0;
    public const int MAX_LEVEL_CAP = 20;
    public const int MAX_STAR_CAP = 4;
    /// <summary>
    /// This multiplier is passed to every stat calculation alongside the raise base of each stat.
    /// </summary>
    public const float RAISE_PROP_STAT_MUL = 1.8f;
    
    [Header("Stat weapon")]
    [Header("Attack")]
    [SerializeField] float startAttackProp = 100;
    [SerializeField] float raiseAttackPropBase = 5;

    [Header("CritRate Point")]
    [SerializeField] float startCritRateProp = 100;
    [SerializeField] float raiseCritRatePropBase = 5;
    
    [Header("CritDamage Point")]
    [SerializeField] float startCritDmgProp = 100;
    [SerializeField] float raiseCritDmgProp = 5;

    public bool IsUnlockByDefault => isUnlockByDefault;
    public AssetStruct UnlockPrice => unlockPrice;
    public Sprite Texture => texture;
    public string WeaponName => weaponName;
    public int WeaponId => weaponId;
    public WeaponType WeaponType => weaponType;

    /// <summary>
    /// Stars past the last avatar clamp to the final sprite, so with three avatars star 5 returns
    /// index 2. Negative stars are not clamped, and an empty list throws.
    /// </summary>
    public Sprite GetAvatarByStar(int star)
    {
        int indexStar = star;
        if (indexStar >= avatarListByStar.Count)
        {
            indexStar = avatarListByStar.Count - 1;
        }
        
        return avatarListByStar[indexStar];
    }

    /// <summary>
    /// Each supported property pairs its start and raise fields with RAISE_PROP_STAT_MUL and
    /// MAX_LEVEL_CAP. Any other property throws, so a new enum value needs its own case here.
    /// </summary>
    public float GetPropertyStatByLevel(BaseStatProperty prop, int propLevel, int propStar)
    {
        switch (prop)
        {
            case BaseStatProperty.Attack:
                return PropertyStatUtils.CalculatePropertyStatWeapon(startAttackProp, raiseAttackPropBase, RAISE_PROP_STAT_MUL, propLevel, propStar, MAX_LEVEL_CAP);
            case BaseStatProperty.CritRate:
                return PropertyStatUtils.CalculatePropertyStatWeapon(startCritRateProp, raiseCritRatePropBase, RAISE_PROP_STAT_MUL, propLevel, propStar, MAX_LEVEL_CAP);
            case BaseStatProperty.CritDamage:
                return PropertyStatUtils.CalculatePropertyStatWeapon(startCritDmgProp, raiseCritDmgProp, RAISE_PROP_STAT_MUL, propLevel, propStar, MAX_LEVEL_CAP);

            default:
                throw new System.NotImplementedException("Missing Property " + prop);
        }
    }
}
