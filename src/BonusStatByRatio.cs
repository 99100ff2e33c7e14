/*
 * Pairs a stat with a fractional ratio; ToString multiplies by 100, so 0.25 shows as 25%.
 */
using UnityEngine;

[System.Serializable]
public class BonusStatByRatio
{
    public BaseStatProperty stat;
    public float ratio;

    public override string ToString()
    {
        return ratio * 100 + "%";
    }
}
