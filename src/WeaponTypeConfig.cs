/*
 * Groups the weapons of one type as an editor asset, together with the type's images, its skill
 * icon and its skill text. WeaponCollection first finds a type config by WeaponType, then calls
 * GetWeaponConfigById on it to pick a single weapon.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class WeaponTypeConfig : ScriptableObject
{
    [SerializeField] WeaponType weaponType;
    [SerializeField] Sprite weaponImageIcon;
    [SerializeField] Sprite weaponImage;


    [Header("Skill")]
    [SerializeField] Sprite weaponSkillIcon;
    [SerializeField] string skillName;
    [SerializeField] string skillDesc;

    [Header("List Weapons")]
    [SerializeField] List<WeaponConfig> weaponConfigs;

    public WeaponType WeaponType => weaponType;
    public Sprite WeaponImageIcon => weaponImageIcon;
    public Sprite WeaponImage => weaponImage;
    public Sprite WeaponSkillIcon => weaponSkillIcon;
    public string SkillName => skillName;
    public string SkillDesc => skillDesc;
    public List<WeaponConfig> WeaponConfigs => weaponConfigs;

    /// <summary>
    /// Returns the first config whose WeaponId matches, so a duplicate id later in the list is
    /// never reached. An unknown id throws rather than returning null.
    /// </summary>
    public WeaponConfig GetWeaponConfigById(int weaponId)
    {
        for (int i = 0; i < WeaponConfigs.Count; i++)
        {
            if (WeaponConfigs[i].WeaponId == weaponId)
            {
                return WeaponConfigs[i];
            }
        }

        throw new System.IndexOutOfRangeException("There is no weapon with id " + weaponId);
    }
}
