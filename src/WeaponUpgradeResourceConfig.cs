/*
 * Computes the resources needed to level up a weapon or raise its star, starting from base costs
 * and adding raise amounts. Each cost list is paired by index with its raise list, so a raise list
 * must be at least as long as its cost list. Every result is built with the AssetStruct
 * constructor and only that instance's Value is set, so the configured base entries are not
 * assigned to.
 */
using System.Collections.Generic;
using UnityEngine;
using SYTENEX.Data;

[CreateAssetMenu]
public class WeaponUpgradeResourceConfig : ScriptableObject
{
    [SerializeField] List<AssetStruct> levelResourceRequire;
    [SerializeField] List<int> raiseResourcePerLevel;
    [SerializeField] List<AssetStruct> starResourceRequire;
    [SerializeField] List<int> raiseResourcePerStar;

    public const float RAISE_MUL = 1f;

    public List<AssetStruct> GetUpgradeMatterial(int currLevel, int currStar)
    {
        List<AssetStruct> result = new List<AssetStruct>();
        for (int i = 0; i < levelResourceRequire.Count; i++)
        {
            AssetStruct assetStruct = new AssetStruct(
                levelResourceRequire[i].AssetType,
                levelResourceRequire[i].AssetId,
                levelResourceRequire[i].Value
            );
            // The level cost grows with level times star. For example, base 100, raise 10, level 3
            // and star 2 give 100 + 3*10*2 = 160. At star 0 or level 0 the cost stays at the base.
            assetStruct.Value = Mathf.RoundToInt(levelResourceRequire[i].Value + currLevel * raiseResourcePerLevel[i] * currStar * RAISE_MUL);
            result.Add(assetStruct);
        }

        return result;
    }

    public List<AssetStruct> GetUpStarMatterial(int currStar)
    {
        List<AssetStruct> result = new List<AssetStruct>();
        for (int i = 0; i < starResourceRequire.Count; i++)
        {
            AssetStruct assetStruct = new AssetStruct(
                starResourceRequire[i].AssetType,
                starResourceRequire[i].AssetId,
                starResourceRequire[i].Value
            );
            // The star cost grows linearly with the current star. For example, base 50, raise 20
            // and star 2 give 50 + 40 = 90. A RAISE_MUL of 1 leaves the sum unchanged before
            // rounding.
            assetStruct.Value = Mathf.RoundToInt(starResourceRequire[i].Value + raiseResourcePerStar[i] * currStar * RAISE_MUL);
            result.Add(assetStruct);
        }

        return result;
    }
}
