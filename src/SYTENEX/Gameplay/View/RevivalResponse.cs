/*
 * Player's answer to a revival offer: watch a video, purchase, or decline.
 */
using UnityEngine;

namespace SYTENEX.Gameplay.View
{
	public enum RevivalResponse
	{
		Video,
		Purchase,
		Decline
	}
}
