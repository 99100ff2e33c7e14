/*
 * When a collider enters this trigger, dispatches PlayerReachBossPointEvent and then deactivates
 * the object, so it fires only once.
 */
using GameEvent;
using SYTENEX.Combat.Events;
using UnityEngine;

namespace SYTENEX.Combat
{
	public class DetecterPlayReachBossPoint : MonoBehaviour
	{
		private void OnTriggerEnter2D(Collider2D collision)
		{
			EventDispatcher.Instance.Dispatch(new PlayerReachBossPointEvent());
			gameObject.SetActive(false);
			Debug.Log("Player Reach Boss");
		}
	}
}
