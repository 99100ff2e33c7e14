/*
 * Serializable pairing of a stat with a flat bonus value, set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class BonusStat
{
    public BaseStatProperty stat;
    public float value;
}
