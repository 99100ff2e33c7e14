/*
 * Unity asset holding the inspector-set data for one costume, exposed through read-only
 * properties. SkinCharacterCollection groups these configs by SkinOfHeroId and picks a hero's
 * default through IsDefaultSkin, while SkinCharacterDataManager uses that default to unlock hero
 * 0's skin on load.
 */
using System.Collections.Generic;
using SYTENEX.Data;
using SYTENEX.Data.Shop;
using UnityEngine;

public class SkinCharacterConfig : ScriptableObject
{
    [SerializeField] private int skinId;
    [SerializeField] private Sprite smallIcon;
    [SerializeField] private Sprite largeIcon;
    [SerializeField] private string skinName;
    /// <summary>
    /// Ratios are fractions shown as percentages, so 0.1 prints as 10%.
    /// </summary>
    [SerializeField] private List<BonusStatByRatio> listBonusStatByRatio;
    /// <summary>
    /// Groups this config under a hero in SkinCharacterCollection; costume ids are looked up within
    /// that hero.
    /// </summary>
    [SerializeField] private int skinOfHeroId;
    /// <summary>
    /// Only one per hero takes effect: GetDefaultSkinByHeroId takes the first flagged config in
    /// list order.
    /// </summary>
    [SerializeField] private bool isDefaultSkin;

    [SerializeField] private string skinAnimationName;

    // Purchase Config
    [SerializeField] private PurchaseType purchaseType;
    [SerializeField] private AssetStruct assetExchange;
    [SerializeField] private string iapProductKey;
    [SerializeField] private string fixedPriceContent;

    public int SkinId
    {
        get { return skinId; }
    }

    public Sprite SmallIcon
    {
        get { return smallIcon; }
    }

    public Sprite LargeIcon
    {
        get { return largeIcon; }
    }

    public string SkinName
    {
        get { return skinName; }
    }

    public List<BonusStatByRatio> ListBonusStatByRatio
    {
        get { return listBonusStatByRatio; }
    }

    public int SkinOfHeroId
    {
        get { return skinOfHeroId; }
    }

    public bool IsDefaultSkin
    {
        get { return isDefaultSkin; }
    }

    public AssetStruct AssetExchange
    {
        get { return assetExchange; }
    }

    public PurchaseType PurchaseType
    {
        get { return purchaseType; }
    }

    public string FixedPriceContent
    {
        get { return fixedPriceContent; }
    }

    public string IapProductKey
    {
        get { return iapProductKey; }
    }
    
    public string SkinAnimationName
    {
        get { return skinAnimationName; }
    }
}
