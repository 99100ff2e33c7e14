/*
 * Quest kinds: upgrading, clearing tower or story, kills, daily challenge, video rewards.
 */
using UnityEngine;

namespace SYTENEX.Data.Quest
{
	public enum QuestId
	{		
		UpgradeProperty,
		ClearTower,
		ClearStory,
		KillEnemy,
		KillMiniBoss,
		FinishDailyChallenge,
		ClaimVideoReward
	}
}
