/*
 * Reward row for one video watch. Init records the watch index and a click callback.
 * SetUpRewardView takes slot views from a shared item source and sets them up under the first
 * child, and OnDisable pushes them back to the pool. SetRewardStatus ticks the same tracked slot
 * list.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SYTENEX.Common.Pooling;
using SYTENEX.Data;
using SYTENEX.UI;
using Random = UnityEngine.Random;

namespace SYTENEX.Entry.View
{
	public class VideoRewardUnit : MonoBehaviour
	{
		[SerializeField] private CanvasGroup watchButton;
		
		private int watchCount;
		private List<AssetSlotView> listRewardSlotViews = new List<AssetSlotView>();
		
		/// <summary>
		/// The empty starting delegate means a click works with no listener; each Init call adds
		/// another listener.
		/// </summary>
		private Action<int> onClickWatchVideo = delegate(int i) {  };
		
		
		public void Init(int watchCount, Action<int> onWatch)
		{
			this.watchCount = watchCount;
			onClickWatchVideo += onWatch;
		}
		public void SetUpRewardView(GroupAssetStruct reward)
		{
			// The unit's first child must carry a RectTransform; every slot is initialised under
			// it.
			var parentItemPoint = transform.GetChild(0).GetComponent<RectTransform>();
			
			listRewardSlotViews = new List<AssetSlotView>();
			AssetSlotView slotView = null;
			for (int i = 0; i < reward.AssetStructs.Count; i++)
			{
				slotView = GetAssetSlotView();
				slotView.ShowAssetIcon(reward.AssetStructs[i], false);
				slotView.Init(parentItemPoint, false);
			}
		}
		/// <summary>
		/// Returns every slot to the pool when the unit is hidden; before any SetUpRewardView
		/// the list is empty and nothing is returned.
		/// </summary>
		private void OnDisable()
		{
			for (int i = 0; i < listRewardSlotViews.Count; i++)
			{
				ObjectPooler.Instance.PushDontDestroyObjectItem(listRewardSlotViews[i].gameObject);
			}
		}
		public void SetRewardStatus(bool isClaim)
		{
			for (int i = 0; i < listRewardSlotViews.Count; i++) 
			{
				listRewardSlotViews[i].EnableTick(isClaim);
			}
		}
		public void EnableWatchButton(bool isEnable)
		{
			watchButton.interactable = isEnable;
		}
		public void OnClickWatchVideo()
		{
			// Passes the stored watch index, so the handler receives which watch this row is for.
			onClickWatchVideo?.Invoke(watchCount);
		}
		
		private AssetSlotView GetAssetSlotView()
		{
			var go = ScriptableObjectData.DontDestroyObjectItem.GetAssetSlotItem();
			var slotView = go.GetComponent<AssetSlotView>();
			listRewardSlotViews.Add(slotView);
			return slotView;
		}
	}
}
