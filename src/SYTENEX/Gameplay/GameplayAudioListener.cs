/*
 * Keeps an audio listener at a target's position each frame, after Init detaches the listener from
 * its parent.
 */
using UnityEngine;

namespace SYTENEX.Gameplay
{
	public class GameplayAudioListener : MonoBehaviour
	{
		private Transform target;

		private Transform trans;

		public void Init(Transform target)
		{
			trans = transform;
			trans.SetParent(null);
			this.target = target;
			enabled = true;
		}

		private void Update()
		{
			trans.position = target.position;
		}
	}
}
