/*
 * Holds one weapon skin's id, name, description, default unlock flag, unlock price and sprite as
 * serialized editor data with no accessors.
 */
using SYTENEX.Data;
using UnityEngine;

[CreateAssetMenu]
public class WeaponSkinConfig : ScriptableObject
{
    [Header("Skin")]
    [SerializeField] int skinId;
    [SerializeField] string skinName;
    [SerializeField] string skinDesc;
    [SerializeField] bool isUnlockByDefault;
    [SerializeField] AssetStruct unlockPrice;
    [SerializeField] Sprite texture;
}
