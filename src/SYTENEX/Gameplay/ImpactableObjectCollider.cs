/*
 * Empty marker component; RequireComponent makes Unity add a Collider2D alongside it.
 */
using UnityEngine;

namespace SYTENEX.Gameplay
{
	[RequireComponent(typeof(Collider2D))]
	public class ImpactableObjectCollider : MonoBehaviour
	{
	}
}
