/*
 * Drives one shop slot: Awake fills the icon, amount and price text from its config, and BuyItem
 * starts either a store purchase or a confirm dialog for an asset exchange. Cash purchases go
 * through IAPManager with this object as the order, and the outcome returns through GetResult.
 * Exchanges go through ScreenCover's confirm dialog and then OnExchangeConfirmed. Both successful
 * paths grant the config's TotalAssetGain with a toast.
 */
using SYTENEX.Data;
using SYTENEX.Data.Shop;
using SYTENEX.Services;
using SYTENEX.UI;
using UI.ScreenCover;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.UI.Shop
{
    public class ShopSlotItem : MonoBehaviour, SYTENEX.Services.IAPOrder
    {
        [SerializeField] private ShopSlotItemConfig slotConfig;
        [SerializeField] private Text txtValueContent;
        [SerializeField] private Text txtPriceContent;
        [SerializeField] private Text txtBonus;
        [SerializeField] private Image imgPack;
        [SerializeField] private AssetSlotView exchangeAssetView;

        const string VALUE_WITHOUT_BONUS = "{0} {1}";
        /// <summary>
        /// Filled as origin, bonus, currency: 1000, 200 and "gold" give "1000 + 200 gold".
        /// </summary>
        const string VALUE_WITH_BONUS = "{0} + {1} {2}";
        const string CASH_PRICE = "Buy {0} {1}";
        private void Awake()
        {
            ShowSlotItemFromConfig();
        }

        private void ShowSlotItemFromConfig()
        {
            imgPack.sprite = slotConfig.PackIcon;
            imgPack.SetNativeSize();
            // The exchange cost view is visible only for exchange packs.
            exchangeAssetView.SetActive(slotConfig.PurchaseType == PurchaseType.AssetExchange);

            // With bonusValue 0 the bonus part is left out, so 1000 and "gold" give "1000 gold".
            txtValueContent.text = slotConfig.BonusValue > 0 ? string.Format(VALUE_WITH_BONUS, slotConfig.OriginValue, slotConfig.BonusValue, slotConfig.IngameCurrency)
                : string.Format(VALUE_WITHOUT_BONUS, slotConfig.OriginValue, slotConfig.IngameCurrency);

            if (slotConfig.PurchaseType == PurchaseType.Cash)
            {
                var localizeRealPriceContent = GetLocalizePrice();
                // An empty or null localized price falls back to the fixed text from the config.
                txtPriceContent.text = "Buy " + (string.IsNullOrEmpty(localizeRealPriceContent) ? slotConfig.FixedPriceContent : localizeRealPriceContent);
            }
            else if (slotConfig.PurchaseType == PurchaseType.AssetExchange)
            {
                exchangeAssetView.ShowAssetIcon(slotConfig.AssetExchange, false);
                // The price text is cleared because the exchange view shows the cost instead.
                txtPriceContent.text = string.Empty;
            }
        }

        public void BuyItem()
        {
            if (slotConfig.PurchaseType == PurchaseType.Cash)
            {
                // Passing this makes the IAP flow report back through GetResult.
                IAPManager.Instance.BuyProduct(slotConfig.IapProductId, this);
            }
            else if (slotConfig.PurchaseType == PurchaseType.AssetExchange)
            {
                // No action is passed for decline; only acceptance leads to OnExchangeConfirmed.
                ScreenCover.ShowConfirm("Confirm Purchase", "Do you want to purchase this?", OnExchangeConfirmed, null);
            }
        }


        /// <summary>
        /// IAP callback; any result other than Success counts as failure.
        /// </summary>
        public void GetResult(IAPResult result)
        {
            if (result == IAPResult.Success)
            {
                DataManager.Instance.PlayerResourceManager.GainAsset(slotConfig.TotalAssetGain, true, true);
                ScreenCover.ShowToast("Purchase succecced!");
                SoundManager.Instance.PlaySfxGameplay(SfxGameplay.Gold_impact);

                // Logs the purchased product id under the "name" parameter.
                GameAnalytics.LogCustomEvent("PurchaseSuccess", new[] { new Firebase.Analytics.Parameter("name", slotConfig.IapProductId) });
            }
            else
            {
                ScreenCover.ShowToast("Failed to purchase package!");
            }
        }

        private string GetLocalizePrice()
        {
            return IAPManager.LocalizePricePack(slotConfig.IapProductId);
        }

        private void OnExchangeConfirmed()
        {
            // The cost is checked first, so nothing is granted or consumed when the player lacks
            // it; the grant then runs before the cost is taken.
            if (DataManager.Instance.PlayerResourceManager.IsAssetAvailable(slotConfig.AssetExchange, true))
            {
                DataManager.Instance.PlayerResourceManager.GainAsset(slotConfig.TotalAssetGain, true, true);
                DataManager.Instance.PlayerResourceManager.ConsumeAsset(slotConfig.AssetExchange);
                ScreenCover.ShowToast("Purchase succeceed!");

            }
            else
            {
                ScreenCover.ShowToast("Not enough resource!");
            }
        }
    }
}
