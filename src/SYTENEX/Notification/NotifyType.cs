/*
 * Notification kinds: video reward, daily reward, property upgrade and daily quest.
 */
using UnityEngine;

namespace SYTENEX.Notification
{
	public enum NotifyType 
	{
		VideoReward,
		DailyReward,
		UpgradeCharacterProperty,
		DailyQuest,
	}
}
