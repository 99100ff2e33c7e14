using System;
using SYTENEX.Data;
using SYTENEX.UI;
using UnityEngine;

namespace SYTENEX.Gameplay.View
{
    /// <summary>
    /// Offered when the player has no tries left: revive by video, revive for a price, or give up.
    /// The choice is only reported; GameplayController decides what happens and closes the view.
    /// </summary>
    public class MoreTryView : MonoBehaviour
    {
        [SerializeField] private AssetSlotView revivalPrice;
        [SerializeField] private GameObject btnVideoRevival;

        /// <summary>
        /// Starts as an empty delegate so a button works before any listener is added.
        /// </summary>
        public Action<RevivalResponse> responseOnRevival = delegate { };

        /// <summary>
        /// Opens the view with the price of a purchased revival; the video button shows only while
        /// a video revival is still allowed.
        /// </summary>
        public void ShowRevival(AssetStruct revivalCost, bool isVideoRevivalAvailable)
        {
            EnableView(true);
            revivalPrice.ShowAssetIcon(revivalCost, false);
            btnVideoRevival.SetActive(isVideoRevivalAvailable);
        }

        public void EnableView(bool isEnable)
        {
            gameObject.SetActive(isEnable);
        }

        public void RevivalByVideo()
        {
            responseOnRevival(RevivalResponse.Video);
        }

        public void RevivalByPurchase()
        {
            responseOnRevival(RevivalResponse.Purchase);
        }

        public void DeclineRevival()
        {
            responseOnRevival(RevivalResponse.Decline);
        }
    }
}
