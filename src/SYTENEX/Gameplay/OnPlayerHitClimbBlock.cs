/*
 * Callback giving the player that was hit and the start, mid and end climb points.
 */
using SYTENEX.Combat;
using UnityEngine;

namespace SYTENEX.Gameplay
{
	public delegate void OnPlayerHitClimbBlock(IImpactableObject hitPlayer, Transform climbStartPoint, Transform climbMidPoint, Transform climbEndPoint);
}
