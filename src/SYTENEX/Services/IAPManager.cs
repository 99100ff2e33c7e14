using Purchasing;
using SYTENEX.Data;

namespace SYTENEX.Services
{
    /// <summary>
    /// Sells real-money products through the app store and reports each result to the order that
    /// asked for it.
    /// </summary>
    public class IAPManager
    {
        private static IAPManager instance;

        public static IAPManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new IAPManager();
                }

                return instance;
            }
        }

        /// <summary>
        /// A paid purchase also marks the player as a purchase user, which removes interstitial
        /// ads.
        /// </summary>
        public void BuyProduct(string productId, IAPOrder order)
        {
            AppStore.Purchase(productId, isPaid =>
            {
                if (isPaid)
                {
                    DataManager.Instance.UserManager.IsPurchaseUser = true;
                }

                order.GetResult(isPaid ? IAPResult.Success : IAPResult.Fail);
            });
        }

        /// <summary>
        /// The store's price text for the product in the player's currency, or null when the
        /// store does not know it.
        /// </summary>
        public static string LocalizePricePack(string productId)
        {
            return AppStore.GetLocalizedPrice(productId);
        }
    }
}
