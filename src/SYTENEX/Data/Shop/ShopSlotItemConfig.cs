/*
 * Holds the editor-set data for one shop pack: display name, icon, store product id, fallback
 * price text, purchase type, the asset paid in an exchange and the asset granted. All values are
 * exposed through read-only getters, and the granted amount is computed on each read as
 * originValue plus bonusValue on a copy of the configured asset.
 */
using UnityEngine;

namespace SYTENEX.Data.Shop
{
    public class ShopSlotItemConfig : ScriptableObject
    {
        [SerializeField] private string packName;
        [SerializeField] private string iapProductId;
        [SerializeField] private Sprite packIcon;
        /// <summary>
        /// Template for the granted asset; its own Value is replaced by originValue plus bonusValue
        /// in TotalAssetGain.
        /// </summary>
        [SerializeField] private AssetStruct assetAgain;
        /// <summary>
        /// When above zero the shop slot shows it as a separate "+ bonus" amount.
        /// </summary>
        [SerializeField] private int bonusValue;
        /// <summary>
        /// Unit label placed after the amounts in the slot's value text.
        /// </summary>
        [SerializeField] private string ingameCurrency;
        /// <summary>
        /// Price text shown when the store returns no localized price for iapProductId.
        /// </summary>
        [SerializeField] private string fixedPriceContent;
        [SerializeField] private PurchaseType purchaseType;
        /// <summary>
        /// Cost that is checked and consumed when purchaseType is AssetExchange.
        /// </summary>
        [SerializeField] private AssetStruct assetExchange;
        [SerializeField] private int originValue = 1000;



        public string PackName
        {
            get
            {
                return packName;
            }

        }

        public Sprite PackIcon
        {
            get
            {
                return packIcon;
            }

        }

        public int OriginValue
        {
            get
            {
                return originValue;
            }

        }

        public int BonusValue
        {
            get
            {
                return bonusValue;
            }

        }

        public PurchaseType PurchaseType
        {
            get
            {
                return purchaseType;
            }
        }

        public string IngameCurrency
        {
            get
            {
                return ingameCurrency;
            }
        }

        public string FixedPriceContent
        {
            get
            {
                return fixedPriceContent;
            }

        }

        public AssetStruct AssetExchange
        {
            get
            {
                return assetExchange;
            }
        }

        public AssetStruct TotalAssetGain
        {
            get
            {
                // Copies the asset so the stored one keeps its own value; 1000 origin plus 200
                // bonus gives 1200.
                AssetStruct asset = assetAgain.GetClone();
                asset.Value = originValue + bonusValue;
                return asset;
            }
        }

        public string IapProductId
        {
            get
            {
                return iapProductId;
            }
        }

        /// <summary>
        /// Returns the stored asset itself, so its Value is the configured one, not origin plus
        /// bonus.
        /// </summary>
        public AssetStruct AssetAgain
        {
            get
            {
                return assetAgain;
            }
        }
    }
}
