/*
 * Serializable record of one run's mission targets and progress. Targets come from the
 * MissionTargets setter, and counters are updated through the properties and Add methods.
 * SummaryMissionResult compares the two. The record also tracks lives, revivals, deaths, mission
 * items registered from level segments, and merged loot totals.
 */
using System;
using System.Collections.Generic;
using SYTENEX.Data;
using SYTENEX.Mission;
using SYTENEX.Segment;
using UnityEngine;

namespace SYTENEX.Gameplay
{
	[Serializable]
	public class GameplayModel
	{
		private int targetTimeInSec;

		private int timePassInsec;

		private int targetLifeUse;

		private int lifeUsed;

		private int targetSoul;

		private int collectedSoul;

		private int targetToken;

		private int collectedToken;

		private int targetKills;

		private int kills;

		[SerializeField]
		private int registedPlayerLife;

		/// <summary>
		/// Not serialized, unlike registedPlayerLife; it is reset through RegistedPlayerLife and
		/// adjusted through PlayerAvailableLife.
		/// </summary>
		private int playerAvailableLife;

		[SerializeField]
		private int registedMissionSoul;

		[SerializeField]
		private int registedMissionToken;

		[SerializeField]
		private List<AssetStruct> lootItems = new List<AssetStruct>();

		[SerializeField]
		[Header("Revival")]
		private int videoRevivelUsed;

		[SerializeField]
		private int purchaseRevivalUsed;

		[SerializeField]
		private int dieCount;

		[SerializeField]
		private List<MissionTarget> missionTargets;

        #region Expose Properties

        public int TargetTimeInSec
		{
			get
			{
				return targetTimeInSec;
			}
			set
			{
				targetTimeInSec = value;
				// Assigning a new time target also restarts the elapsed-time counter.
				timePassInsec = 0;
			}
		}

		public int TimePassInsec
		{
			get
			{
				return timePassInsec;
			}
			set
			{
				timePassInsec = value;
			}
		}

		public int TargetLifeUse
		{
			get
			{
				return targetLifeUse;
			}
			set
			{
				targetLifeUse = value;
			}
		}

		public int LifeUsed
		{
			get
			{
				return lifeUsed;
			}
			set
			{
				lifeUsed = value;
			}
		}

		public int TargetSoul
		{
			get
			{
				return targetSoul;
			}
			set
			{
				targetSoul = value;
			}
		}

		public int CollectedSoul
		{
			get
			{
				return collectedSoul;
			}
			set
			{
				collectedSoul = value;
			}
		}

		public int TargetToken
		{
			get
			{
				return targetToken;
			}
			set
			{
				targetToken = value;
			}
		}

		public int CollectedToken
		{
			get
			{
				return collectedToken;
			}
			set
			{
				collectedToken = value;
			}
		}

		public int TargetKills
		{
			get
			{
				return targetKills;
			}
			set
			{
				targetKills = value;
			}
		}

		public int Kills
		{
			get
			{
				return kills;
			}
			set
			{
				kills = value;
			}
		}

		public List<MissionTarget> MissionTargets
		{
			get
			{
				return missionTargets;
			}
			set
			{
				missionTargets = value;
				// Copies each target's value into the matching field. If two targets share a type,
				// the last one wins. An unknown type, or a null list, throws after missionTargets
				// is already replaced. Unlike TargetTimeInSec, this does not reset timePassInsec.
				foreach (var missionTarget in value)
				{
					switch (missionTarget.Type)
					{
					case TargetType.None:
						break;
					case TargetType.Time:
						targetTimeInSec = missionTarget.Target;
						break;
					case TargetType.Kills:
						targetKills = missionTarget.Target;
						break;
					case TargetType.Soul:
						targetSoul = missionTarget.Target;
						break;
					case TargetType.Token:
						targetToken = missionTarget.Target;
						break;
					case TargetType.LifeUsed:
						targetLifeUse = missionTarget.Target;
						break;
					default:
						throw new ArgumentOutOfRangeException();
					}
				}
			}
		}

		public int RegistedMissionSoul
		{
			get
			{
				return registedMissionSoul;
			}
		}

		public int RegistedMissionToken
		{
			get
			{
				return registedMissionToken;
			}
		}

		public int RegistedPlayerLife
		{
			get
			{
				return registedPlayerLife;
			}
			set
			{
				registedPlayerLife = value;
				// Setting the starting life count also refills the available lives to that count.
				playerAvailableLife = value;
			}
		}

		public int PlayerAvailableLife
		{
			get
			{
				return playerAvailableLife;
			}
			set
			{
				playerAvailableLife = value;
			}
		}

		public int VideoRevivelUsed
		{
			get
			{
				return videoRevivelUsed;
			}
			set
			{
				videoRevivelUsed = value;
			}
		}

		public int PurchaseRevivalUsed
		{
			get
			{
				return purchaseRevivalUsed;
			}
			set
			{
				purchaseRevivalUsed = value;
			}
		}

		public int RevivalCount
		{
			get
			{
				// Sum of both revival kinds; for example, 1 video and 2 purchased gives 3.
				return purchaseRevivalUsed + videoRevivelUsed;
			}
		}

		public int DieCount
		{
			get
			{
				return dieCount;
			}
			set
			{
				dieCount = value;
			}
		}

		public List<AssetStruct> LootItems
		{
			get
			{
				return lootItems;
			}
		}

		public void AddCollectedSoul(int point)
		{
			collectedSoul += point;
		}

		public void AddCollectedToken(int star)
		{
			collectedToken += star;
		}

		public bool AddLootedItem(AssetStruct looted)
		{
			// Entries match on both AssetId and AssetType. A match adds the value even when it is
			// zero or negative (5 plus -2 leaves 3), and the updated item is written back to index
			// i.
			for (int i = 0; i < lootItems.Count; i++)
			{
				AssetStruct item = lootItems[i];
				if (looted.AssetId == item.AssetId && looted.AssetType == item.AssetType)
				{
					item.Value += looted.Value;
					lootItems[i] = item;
					return true;
				}
			}
			// A new entry is added only when its value is positive; otherwise nothing changes and
			// false is returned.
			if (looted.Value <= 0)
			{
				return false;
			}
			lootItems.Add(looted);
			return true;
		}

		public void RegisterSegmentItem(SegmentItem registedItem)
		{
			// Only MissionSoul and MissionToken items add to the registered totals; other known
			// types are ignored, and unknown ones throw.
			switch (registedItem.Type)
			{
			case SegmentObjectType.None:
				break;
			case SegmentObjectType.Trap:
				break;
			case SegmentObjectType.Enemy:
				break;
			case SegmentObjectType.MissionSoul:
				registedMissionSoul += registedItem.Value;
				break;
			case SegmentObjectType.MissionToken:
				registedMissionToken += registedItem.Value;
				break;
			case SegmentObjectType.CheckPoint:
				break;
			case SegmentObjectType.LootItem:
				break;
			default:
				throw new ArgumentOutOfRangeException();
			}
		}

		public int SummaryMissionResult()
		{
			int metTargetCount = 0;
			// Throws if missionTargets is null.
			foreach (MissionTarget missionTarget in missionTargets)
			{
				switch (missionTarget.Type)
				{
				case TargetType.None:
					break;
				case TargetType.Time:
					// Time and life targets count as met at or below the target, and the others at
					// or above; for example, Time 120 with 100 seconds passed and Kills 10 with 8
					// kills returns 1.
					metTargetCount += ((timePassInsec <= targetTimeInSec) ? 1 : 0);
					break;
				case TargetType.Kills:
					metTargetCount += ((kills >= targetKills) ? 1 : 0);
					break;
				case TargetType.Soul:
					metTargetCount += ((collectedSoul >= targetSoul) ? 1 : 0);
					break;
				case TargetType.Token:
					metTargetCount += ((collectedToken >= targetToken) ? 1 : 0);
					break;
				case TargetType.LifeUsed:
					metTargetCount += ((lifeUsed <= targetLifeUse) ? 1 : 0);
					break;
				default:
					throw new ArgumentOutOfRangeException();
				}
			}
			return metTargetCount;
		}

        #endregion
    }
}
