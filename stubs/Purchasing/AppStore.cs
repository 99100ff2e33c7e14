// Stand-in for the app store that IAPManager sells through: no store is reached; every purchase is answered unpaid unless a test approves it.
using System;
using UnityEngine;

namespace Purchasing
{
    public static class AppStore
    {
        private static bool isNextPurchasePaid;

        static AppStore()
        {
            Host.Resetting += () => isNextPurchasePaid = false;
        }

        /// <summary>
        /// Test hook: the next purchase is paid. Only a test calls this.
        /// </summary>
        public static void PayNextPurchase()
        {
            isNextPurchasePaid = true;
        }

        /// <summary>
        /// Answers at once: paid only when PayNextPurchase was called since the last purchase.
        /// </summary>
        public static void Purchase(string productId, Action<bool> onResult)
        {
            bool isPaid = isNextPurchasePaid;
            isNextPurchasePaid = false;
            Debug.Log("AppStore purchase " + productId + (isPaid ? ": paid" : ": unpaid"));
            onResult(isPaid);
        }

        /// <summary>
        /// The store has no product data here, so no localized price is known.
        /// </summary>
        public static string GetLocalizedPrice(string productId)
        {
            return null;
        }
    }
}
