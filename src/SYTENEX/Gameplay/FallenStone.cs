/*
 * A pooled falling-stone trap. FallFromPosition drops it from a point; on impact it either damages
 * a target or, with no target, breaks with a camera shake, a sound and a pooled effect.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using SYTENEX.Common.Pooling;
using SYTENEX.Combat;
using UnityEngine;

namespace SYTENEX.Gameplay
{
	public class FallenStone : Trap
	{
		[SerializeField]
		private Rigidbody2D rigid2D;

		private Vector3 originPos;

		[SerializeField]
		private ShakePreset shakeOnBroke;

		[SerializeField]
		private AudioClip brokeAudio;

		[SerializeField]
		private ObjectPoolItem fxBroke;

		public void FallFromPosition(Vector3 position)
		{
			transform.position = position;
			// Clears any velocity left from an earlier fall, since pooled stones are reused.
			rigid2D.velocity = Vector2.zero;
			gameObject.SetActive(true);
		}

		public override void ImpactOnTarget(IImpactableObject target)
		{
			if (target != null)
			{
				target.GetDamaged(damage);
			}
			else
			{
				// Only a null target breaks the stone; hitting a target deals damage and leaves
				// the stone active.
				Broke();
			}
		}

		private void Broke()
		{
			gameObject.SetActive(false);
			ProCamera2DShake.Instance.Shake(shakeOnBroke.Duration, shakeOnBroke.Strength, shakeOnBroke.Vibrato, shakeOnBroke.Randomness, shakeOnBroke.InitialAngle, shakeOnBroke.Rotation, shakeOnBroke.Smoothness, shakeOnBroke.IgnoreTimeScale);
			SoundManager.Instance.PlayOneShot(brokeAudio);
			GameObject pooledObject = ObjectPooler.Instance.GetPooledObject(fxBroke);
			// Uses the stone's position, which is still valid after deactivation.
			pooledObject.transform.position = transform.position;
			pooledObject.SetActive(true);
		}
	}
}
