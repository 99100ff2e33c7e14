/*
 * Tracks the state of each subscription package by string id. ValidateSubscribeItem inserts a
 * default SubscribeIAPItem for an unknown id, so every method, reads included, first makes sure an
 * entry exists. Each change fetches the item through GetSubscribeIapItem, which hands back the
 * GetClone result of the stored one, applies the change and writes the result back under the same
 * id, so the edit lands in the dictionary whether or not GetClone shares the stored instance.
 */
using System;
using System.Collections.Generic;
using GameEvent;
using SYTENEX.Data;

namespace SYTENEX.Data
{
    [Serializable]
    public class SubscribeIAPData : DataObject
    {
        /// <summary>
        /// Keyed by package id; a null id makes the dictionary lookups throw ArgumentNullException.
        /// </summary>
        Dictionary<string, SubscribeIAPItem> subscribeIapItemDictionary = new Dictionary<string, SubscribeIAPItem>();

        public void UnlockSubscribeItem(string subscribeItemId)
        {
            ValidateSubscribeItem(subscribeItemId);

            var subscribeItem = GetSubscribeIapItem(subscribeItemId);
            subscribeItem.UnlockItem();

            subscribeIapItemDictionary[subscribeItemId] = subscribeItem;
        }

        public SubscribeIAPItem GetSubscribeIapItem(string subscribeItemId)
        {
            ValidateSubscribeItem(subscribeItemId);

            return subscribeIapItemDictionary[subscribeItemId].GetClone();
        }

        void ValidateSubscribeItem(string subscribeItemId)
        {
            if (!subscribeIapItemDictionary.ContainsKey(subscribeItemId))
            {
                var subscribeIapItem = new SubscribeIAPItem();
                subscribeIapItemDictionary.Add(subscribeItemId, subscribeIapItem);
            }
        }

        public void ClaimSubscribeItemAOnDay(string subscribeItemId, DateTime claimDateTime)
        {
            ValidateSubscribeItem(subscribeItemId);

            var subscribeItem = GetSubscribeIapItem(subscribeItemId);
            subscribeItem.ClaimDayItem(claimDateTime);

            subscribeIapItemDictionary[subscribeItemId] = subscribeItem;
        }

        public void PurchaseSubscribeItem(string subscribeItemId)
        {
            ValidateSubscribeItem(subscribeItemId);

            var subscribeItem = GetSubscribeIapItem(subscribeItemId);
            // Purchasing is ignored for a package that is not unlocked, and nothing is written
            // back then.
            if (subscribeItem.IsUnlocked)
            {
                subscribeItem.PurchaseItem();
                subscribeIapItemDictionary[subscribeItemId] = subscribeItem;
            }
        }

        public void ResetSubscribePackage(string subscribeItemId)
        {
            ValidateSubscribeItem(subscribeItemId);

            var subscribeItem = GetSubscribeIapItem(subscribeItemId);
            subscribeItem.ResetItem();

            subscribeIapItemDictionary[subscribeItemId] = subscribeItem;
        }
    }
}
