/*
 * Mission target kinds; None is value 0 and so the default.
 */
using UnityEngine;

namespace SYTENEX.Mission
{
	public enum TargetType
	{
		None,
		Time,
		Kills,
		Soul,
		Token,
		LifeUsed
	}
}
