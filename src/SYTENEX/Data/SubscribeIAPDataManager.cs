/*
 * Persists SubscribeIAPData to a binary file, saving after every operation that can change it.
 * SaveData is private, so persistence happens only through LoadData and the mutating calls.
 * LoadData replaces a file that fails to load or loads as null with empty data and saves it.
 */
using System;

namespace SYTENEX.Data
{
    public class SubscribeIAPDataManager
    {
        const string SUBSCRIBE_IAP_DATA_FILE = "SubscribeIAPData.binary";
        SubscribeIAPData subscribeIapData = new SubscribeIAPData();

        void SaveData()
        {
            DataManager.SaveData(subscribeIapData, SUBSCRIBE_IAP_DATA_FILE);
        }

        public void LoadData()
        {
            try
            {
                subscribeIapData = DataManager.LoadData<SubscribeIAPData>(SUBSCRIBE_IAP_DATA_FILE);
            }
            catch
            {
                subscribeIapData = new SubscribeIAPData();
                SaveData();
                return;
            }

            if (subscribeIapData == null)
            {
                subscribeIapData = new SubscribeIAPData();
                SaveData();
            }
        }

        public void UnlockSubscribeItem(string subscribeItemId)
        {
            subscribeIapData.UnlockSubscribeItem(subscribeItemId);
            SaveData();
        }

        /// <summary>
        /// Saves even when the package was not unlocked and the purchase was ignored.
        /// </summary>
        public void PurchaseSubscribeItem(string subscribeItemId)
        {
            subscribeIapData.PurchaseSubscribeItem(subscribeItemId);
            SaveData();
        }

        /// <summary>
        /// No save: an unknown id still gets a default entry in memory, which reaches the file with
        /// the next mutating call.
        /// </summary>
        public SubscribeIAPItem GetSubscribeIapItem(string subscribeItemId)
        {
            return subscribeIapData.GetSubscribeIapItem(subscribeItemId);
        }

        public void ClaimSubscribeItemAOnDay(string subscribeItemId, DateTime claimDateTime)
        {
            subscribeIapData.ClaimSubscribeItemAOnDay(subscribeItemId, claimDateTime);
            SaveData();
        }

        public void ResetSubscribePackage(string subscribeItemId)
        {
            subscribeIapData.ResetSubscribePackage(subscribeItemId);
            SaveData();
        }
    }
}
