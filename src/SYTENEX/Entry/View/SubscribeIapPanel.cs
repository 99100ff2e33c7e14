/*
 * Shows one subscription package and walks the player through it: claim the free unlock gifts, buy
 * the package, then claim one reward set per day until TotalDay days are claimed, at which point
 * the package resets. OpenSubscribePackage must run first, because it sets the config that every
 * other method reads. ShowSubscribeItemInfo chooses the button, rewards, progress bar and timer to
 * show, and ClaimDayItems grants rewards. As an IAPOrder the panel receives the store's result in
 * GetResult. A coroutine counts down to the next day and redraws the panel when it ends.
 */
using DG.Tweening;
using SYTENEX.Data;
using SYTENEX.Services;
using SYTENEX.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Entry.View
{
    public class SubscribeIapPanel : MonoBehaviour, IAPOrder
    {
        #region variable

        [SerializeField] private Text txtSubscribeItemName;
        [SerializeField] private Text txtSubscribePackageContent;

        [Header("AccquireItems")]
        [SerializeField]
        private RectTransform itemsAnchor;

        [Header("Progress")]
        [SerializeField] private GameObject groupProgress;
        [SerializeField]
        private Text txtDayProgress;

        [SerializeField]
        private RectTransform claimedProgress;
        [SerializeField]
        private RectTransform availableProgress;
        /// <summary>
        /// Filled with claimed days and total days, e.g. "Day 3/30".
        /// </summary>
        private const string DAY_PROGRESS = "Day {0}/{1}";


        [Header("Timer")]
        [SerializeField] private Text txtTimerNextDay;

        /// <summary>
        /// The running countdown coroutine, or null when none is running; it is kept so it can be
        /// stopped before another one starts.
        /// </summary>
        IEnumerator nextDayTimer;
        /// <summary>
        /// {0} receives a TimeSpan, which prints in its default hh:mm:ss form, so 30 seconds left
        /// shows as 00:00:30 followed by "s".
        /// </summary>
        private const string DAILY_TIMER_FORMAT = "<color=#FFC300FF>{0}s</color> until the next day";

        [Space(10)]
        [SerializeField]
        private GameObject btnPurchase;
        [SerializeField]
        private GameObject btnClaim;

        /// <summary>
        /// Set by OpenSubscribePackage; the other methods assume it is not null.
        /// </summary>
        private SubscribeIapItemConfig subscribeIapItemConfig;

        #endregion



        public void OpenSubscribePackage(string subscribeItemId)
        {

            subscribeIapItemConfig = ScriptableObjectData.SubscribeIapDatabase.GetSubscribeIapItemConfig(subscribeItemId);
            // An unknown id hides the panel and only shows a notice.
            if (subscribeIapItemConfig == null)
            {
                SetActive(false);
                ScreenCover.ShowNotify("Yups!", "Subscribe package is not available");
                return;
            }

            SetActive(true);
            ShowSubscribeItemInfo();
        }

        private void ShowSubscribeItemInfo()
        {
            txtSubscribeItemName.text = subscribeIapItemConfig.SubscribePackageName;
            txtSubscribePackageContent.text = subscribeIapItemConfig.SubscribePackageContent;

            // Both buttons start hidden so that only the branch below decides which one appears.
            btnPurchase.SetActive(false);
            btnClaim.SetActive(false);

            SubscribeIAPItem iapItemData = DataManager.Instance.SubscribeIAPDataManager.GetSubscribeIapItem(subscribeIapItemConfig.SubscribeItemId);

            // A package with every day claimed is reset and its data read again, so the panel
            // shows the fresh state instead of a finished one.
            if (iapItemData.DayClaim >= subscribeIapItemConfig.TotalDay)
            {
                DataManager.Instance.SubscribeIAPDataManager.ResetSubscribePackage(subscribeIapItemConfig.SubscribeItemId);
                iapItemData = DataManager.Instance.SubscribeIAPDataManager.GetSubscribeIapItem(subscribeIapItemConfig.SubscribeItemId);
            }

            if (!iapItemData.IsUnlocked)
            {
                // Before the package is unlocked, the claim button grants these unlock gifts
                // rather than a daily reward (see ClaimDayItems).
                ShowGroupItems(subscribeIapItemConfig.UnlockGifts);
                txtSubscribePackageContent.text = "You can accquire these rewards for unlocking content";
                btnClaim.SetActive(true);
            }
            else
                UpdatePurchaseStatus(iapItemData);
        }

        private void UpdatePurchaseStatus(SubscribeIAPItem iapItemData)
        {
            if (iapItemData.IsPurchased)
            {
                // Previews the next day to claim. With 2 days claimed it shows day 3, which is the
                // set ClaimDayItems hands out once its claim raises the count to 3.
                ShowGroupItems(subscribeIapItemConfig.GetDailyAssetStructs(iapItemData.DayClaim + 1));

                txtDayProgress.text = string.Format(DAY_PROGRESS, new object[] { iapItemData.DayClaim, subscribeIapItemConfig.TotalDay });

                // Each day takes an equal share of the bar: with length 1000 and 20 days, each day
                // is 50 units wide, so 3 claimed days fill 150.
                float intervalX = progressBarLength / subscribeIapItemConfig.TotalDay;

                claimedProgress.sizeDelta = new Vector2(intervalX * iapItemData.DayClaim, claimedProgress.sizeDelta.y);

                // Once a new day has begun since the last claim, the available bar reaches one day
                // past the claimed bar (200 in the example above). Claiming is enabled and no
                // countdown runs.
                if (TimeHelper.IsPassedDay(iapItemData.LastTimeGetDayItems, TimeHelper.Now))
                {
                    availableProgress.sizeDelta = new Vector2(intervalX * (iapItemData.DayClaim + 1), availableProgress.sizeDelta.y);
                    btnClaim.SetActive(true);
                    StopNextDayTimer();
                    txtTimerNextDay.text = "Available to accquire";
                    return;
                }

                availableProgress.sizeDelta = new Vector2(intervalX * iapItemData.DayClaim, availableProgress.sizeDelta.y);
                btnClaim.SetActive(false);
                DoNextDayTimer();

            }
            else
            {
                ShowGroupItems(subscribeIapItemConfig.GetDailyAssetStructs(1));
                btnPurchase.SetActive(true);

                txtTimerNextDay.text = "Package is not available";
                txtDayProgress.text = "Day 0";

                claimedProgress.sizeDelta = new Vector2(0, claimedProgress.sizeDelta.y);
                availableProgress.sizeDelta = new Vector2(0, availableProgress.sizeDelta.y);
            }
        }

        /// <summary>
        /// Slot views are reused by index across redraws; a new one is requested only when a reward
        /// list is longer than the pool.
        /// </summary>
        private List<AssetSlotView> listAssetSlotViews = new List<AssetSlotView>();
        [SerializeField]
        private float progressBarLength = 1000f;

        private void ShowGroupItems(GroupAssetStruct groupAssetStruct, bool isEnableTickOnItemSlot = false)
        {
            int rewardQuantity = groupAssetStruct.AssetStructs.Count;
            for (int i = 0; i < rewardQuantity; i++)
            {
                AssetStruct reward = groupAssetStruct.AssetStructs[i];
                AssetSlotView assetSlotView = GetAssetSlotIndex(i);
                assetSlotView.ShowAssetIcon(reward.AssetType, reward.AssetId, reward.Value, null, isEnableTickOnItemSlot);
                assetSlotView.Init(itemsAnchor, false);
            }
        }

        private AssetSlotView GetAssetSlotIndex(int index)
        {
            if (index >= 0 && index < listAssetSlotViews.Count)
            {
                return listAssetSlotViews[index];
            }
            // Reached with index equal to the pool size, because ShowGroupItems walks the indices
            // in order, so the newly added slot lands exactly at that index.
            return GetMoreAssetSlotView();
        }

        private AssetSlotView GetMoreAssetSlotView()
        {
            GameObject assetSlotObj = ScriptableObjectData.DontDestroyObjectItem.GetAssetSlotItem();
            AssetSlotView assetSlotView = assetSlotObj.GetComponent<AssetSlotView>();
            listAssetSlotViews.Add(assetSlotView);
            return assetSlotView;
        }

        //PURCHASE HANDLE
        public void Purchase()
        {
            // The package id doubles as the store product id. IAPManager reports back through
            // GetResult because this panel is passed as the order.
            string productId = subscribeIapItemConfig.SubscribeItemId;

            IAPManager.Instance.BuyProduct(productId, this);
        }

        public void ClaimDayItems()
        {
            SubscribeIAPItem iapItemData = DataManager.Instance.SubscribeIAPDataManager.GetSubscribeIapItem(subscribeIapItemConfig.SubscribeItemId);
            // A locked package grants its unlock gifts, a purchased one grants the next day's
            // rewards, and anything else only shows a notice.
            if (!iapItemData.IsUnlocked)
            {
                DataManager.Instance.SubscribeIAPDataManager.UnlockSubscribeItem(subscribeIapItemConfig.SubscribeItemId);
                GroupAssetStruct groupAssetSctruct = subscribeIapItemConfig.UnlockGifts;
                DataManager.Instance.PlayerResourceManager.GainAssets(groupAssetSctruct.AssetStructs);
                ScreenCover.ShowClaimRewardsPanel(groupAssetSctruct.AssetStructs);
                SetActive(false);
                return;
            }
            else if (iapItemData.IsPurchased)
            {
                DataManager.Instance.SubscribeIAPDataManager.ClaimSubscribeItemAOnDay(subscribeIapItemConfig.SubscribeItemId, TimeHelper.Now);
                // Read again after the claim is recorded so DayClaim includes today; going from 2
                // days to 3, the player receives day 3's rewards.
                iapItemData = DataManager.Instance.SubscribeIAPDataManager.GetSubscribeIapItem(subscribeIapItemConfig.SubscribeItemId);
                GroupAssetStruct groupAssetSctruct = subscribeIapItemConfig.GetDailyAssetStructs(iapItemData.DayClaim);
                DataManager.Instance.PlayerResourceManager.GainAssets(groupAssetSctruct.AssetStructs);
                ScreenCover.ShowClaimRewardsPanel(groupAssetSctruct.AssetStructs);
                SetActive(false);

                // Reset when the final day is claimed, so the package starts over the next time it
                // is opened.
                if (iapItemData.DayClaim >= subscribeIapItemConfig.TotalDay)
                {
                    DataManager.Instance.SubscribeIAPDataManager.ResetSubscribePackage(subscribeIapItemConfig.SubscribeItemId);
                }

                return;
            }

            ScreenCover.ShowNotify("Not available", "You need to purchase to unlock this package!");

        }

        public void SetActive(bool isActive)
        {
            this.gameObject.SetActive(isActive);
        }

        public void GetResult(IAPResult result)
        {
            if (result == IAPResult.Success)
            {
                // Records the purchase and then runs ClaimDayItems, so the first claim follows the
                // purchase without another button press.
                DataManager.Instance.SubscribeIAPDataManager.PurchaseSubscribeItem(subscribeIapItemConfig.SubscribeItemId);
                ClaimDayItems();
                SetActive(false);
            }
            else
            {
                ScreenCover.ShowToast("Purchase failed!");
            }
        }

        private void DoNextDayTimer()
        {
            // Stopping any earlier countdown first keeps a single one running.
            StopNextDayTimer();

            nextDayTimer = DoNextDayTimerCoroutine();
            StartCoroutine(nextDayTimer);
        }

        WaitForSeconds waitForSec;
        IEnumerator DoNextDayTimerCoroutine()
        {
            waitForSec = WaitForSec.Wait(1f);

            System.DateTime nextResetTime = TimeHelper.Now.AddDays(1);

            // The target is the start of tomorrow; e.g. at 23:59:30 the countdown starts at 30
            // seconds.
            nextResetTime = TimeHelper.StartDayOfMoment(nextResetTime);

            int timeLeft = (int)(nextResetTime - TimeHelper.Now).TotalSeconds;

            System.TimeSpan sp = System.TimeSpan.FromSeconds(timeLeft);

            txtTimerNextDay.text = string.Format(DAILY_TIMER_FORMAT, sp);

            yield return waitForSec;

            // Counts down by one per wait instead of reading the clock again.
            while (timeLeft > 0)
            {
                timeLeft--;
                sp = System.TimeSpan.FromSeconds(timeLeft);

                txtTimerNextDay.text = string.Format(DAILY_TIMER_FORMAT, sp);

                yield return waitForSec;
            }

            StopNextDayTimer();
            // When the countdown reaches zero, the panel is redrawn so the day check in
            // UpdatePurchaseStatus runs again.
            ShowSubscribeItemInfo();

        }

        private void StopNextDayTimer()
        {
            if (nextDayTimer != null)
            {
                StopCoroutine(nextDayTimer);
                // Clearing the reference makes repeated calls do nothing.
                nextDayTimer = null;
            }
        }


    }
}
