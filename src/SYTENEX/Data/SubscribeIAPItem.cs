using System;

namespace SYTENEX.Data {
        
        #region Public Methods

        /// <summary>
        /// Saved subscription state: whether the offer is unlocked, whether it was bought, and how
        /// many daily rewards have been claimed since purchase.
        /// </summary>
        [Serializable]
        public class SubscribeIAPItem {

                #region Variables
                
                // flag specify if item is unlocked or not
                private bool isUnlocked;

                // flag determine if the item is purchased or not
                private bool isPurchased;
                
                // specify the day claim, each day after purchase the user will get reward one
                private int dayClaim;

                // validate the next item claiming
                private DateTime lastTimeGetDayItems;
                
                #endregion

                public SubscribeIAPItem () {
                        isUnlocked = false;
                        isPurchased = false;
                        // A dayClaim of -1 marks "never purchased"; PurchaseItem sets it to 0 so
                        // the first claim makes it 1.
                        dayClaim = -1;
                        lastTimeGetDayItems = TimeHelper.Now;
                }
                
                #region Properties
                
                public bool IsUnlocked { get { return isUnlocked; } }
                
                public bool IsPurchased { get { return isPurchased; } }
                
                public int DayClaim { get { return dayClaim; } }
                
                public DateTime LastTimeGetDayItems { get { return lastTimeGetDayItems; } }
                #endregion
                
                #region Methods

                /// <summary>
                /// Call to unlock one feature/item
                /// </summary>
                public void UnlockItem() {
                        isUnlocked = true;
                }

                /// <summary>
                /// Call when feature is paid
                /// </summary>
                public void PurchaseItem () {
                        isPurchased            = true;
                        // Start the claim count at 0, so after three ClaimDayItem calls dayClaim
                        // reads 3.
                        dayClaim               = 0;
                        // The claim timer starts at the purchase moment, so the next day is
                        // measured from here.
                        lastTimeGetDayItems    = TimeHelper.GetDateTimeInstance();
                }

                
                /// <summary>
                /// Sometime we need to reset the item status to try the item again
                /// </summary>
                public void ResetItem () {
                        // Reset keeps the item unlocked so the offer can be bought again, and
                        // clears the purchase and claim count back to the not-purchased state.
                        isUnlocked = true;
                        isPurchased = false;
                        dayClaim = -1;
                        lastTimeGetDayItems = TimeHelper.GetDateTimeInstance();
                }
                
                /// <summary>
                /// Call to get the clone instance
                /// </summary>
                /// <returns></returns>
                public SubscribeIAPItem GetClone ()
                {
                        // Every field is copied, so changes to the clone never touch this
                        // instance.
                        SubscribeIAPItem subItem = new SubscribeIAPItem();
                        subItem.isUnlocked = isUnlocked;
                        subItem.isPurchased = isPurchased;
                        subItem.dayClaim = dayClaim;
                        subItem.lastTimeGetDayItems = lastTimeGetDayItems;
                        
                        return subItem;
                }

                /// <summary>
                /// Call when claiming day rewards
                /// </summary>
                public void ClaimDayItem (DateTime claimMoment) {
                        // The counter is not bounded here; callers decide how many days a
                        // subscription pays out.
                        dayClaim += 1;

                        // The caller's moment is stored rather than the current time, so the
                        // next-day check is based on the time the caller validated.
                        lastTimeGetDayItems = claimMoment;
                }
                
                #endregion
        }
        #endregion
}
