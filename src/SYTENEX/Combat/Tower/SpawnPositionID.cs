/*
 * Serializable spawn slots, three on the ground and three above.
 */
using UnityEngine;

namespace SYTENEX.Combat.Tower
{
	[System.Serializable]
	public enum SpawnPositionId
	{
		Ground1,
		Ground2,
		Ground3,
		Above1,
		Above2,
		Above3
	}
}
