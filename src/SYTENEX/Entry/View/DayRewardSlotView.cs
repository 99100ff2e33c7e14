/*
 * A daily login reward slot that shows a reward asset and a "Day N" label, keeps the day it stands
 * for, and passes that day to listeners when claimed. ShowAssetIcon must run before
 * ClaimLoginReward, or the reported day stays at the default of 1.
 */
using System;
using SYTENEX.Data;
using SYTENEX.UI;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Entry.View
{
	public class DayRewardSlotView : MonoBehaviour
	{
		private int slotOfDay = 1;

		private Action<int> onClaimLoginReward = delegate
		{
		};

		[SerializeField]
		private Text textDay;

		[SerializeField]
		private AssetSlotView assetSlotView;

		[SerializeField]
		private GameObject claimedCover;

		private string DAY_FORMAT = "Day {0}";

		public void AddClaimLoginRewardListener(Action<int> listener)
		{
			this.onClaimLoginReward += listener;
		}

		public void ShowAssetIcon(AssetStruct assetStruct, int day)
		{
			this.assetSlotView.ShowAssetIcon(assetStruct, false);
			this.slotOfDay = day;
			this.textDay.text = string.Format(this.DAY_FORMAT, day);
		}

		public void ClaimLoginReward()
		{
			if (this.onClaimLoginReward != null)
			{
				this.onClaimLoginReward(this.slotOfDay);
			}
		}

		/// <summary>
		/// Status 1 shows the claimed cover, 2 and 3 hide it, and any other value throws
		/// NotImplementedException.
		/// </summary>
		public void ShowDayRewardStatus(int status)
		{
			switch (status)
			{
			case 1:
				this.claimedCover.SetActive(true);
				break;
			case 2:
				this.claimedCover.SetActive(false);
				break;
			case 3:
				this.claimedCover.SetActive(false);
				break;
			default:
				throw new NotImplementedException("missing case " + status);
			}
		}
	}
}
