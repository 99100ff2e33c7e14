/*
 * Statuses a mission entry can take; None, value 0, is the default.
 */
using UnityEngine;

namespace SYTENEX.Entry
{
	public enum MissionStatus
	{
		None,
		Available,		
		Lock,
		Special,
		Select
	}
}
