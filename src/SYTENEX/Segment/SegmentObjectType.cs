/*
 * Serializable kinds of segment object; None, value 0, is the default.
 */
using UnityEngine;

namespace SYTENEX.Segment
{
	[System.Serializable]
	public enum SegmentObjectType
	{
		None,
		Trap,
		Enemy,
		CheckPoint,
		MissionSoul,
		MissionToken,
		LootItem
	}
}
