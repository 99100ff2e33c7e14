/*
 * Holds one video reward and reports itself to listeners when selected, so they can read Reward.
 */
using System;
using DG.Tweening;
using SYTENEX.Data;
using SYTENEX.UI;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace SYTENEX.Entry.View
{
    public class VideoRewardSlotView : MonoBehaviour
    {
        [SerializeField] private AssetSlotView assetSlotView;

        public AssetStruct Reward => reward;
        private AssetStruct reward;
        /// <summary>
        /// Starting with an empty delegate lets the invoke run without listeners; each added
        /// listener runs once per add.
        /// </summary>
        private Action<VideoRewardSlotView> onSelectReward = delegate(VideoRewardSlotView view) {  };
        
        public void AddSelectRewardListener(Action<VideoRewardSlotView> listener)
        {
            onSelectReward += listener;
        }
        public void ShowAssetIcon(AssetStruct assetStruct)
        {
            // Stored before drawing, so Reward matches the icon shown.
            reward = assetStruct;
            assetSlotView.ShowAssetIcon(assetStruct, false);
        }
        
        public void SelectReward()
        {
            onSelectReward?.Invoke(this);
        }
    }
}
