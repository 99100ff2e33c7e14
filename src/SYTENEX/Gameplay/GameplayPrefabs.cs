/*
 * Holds the pooled prefabs used during play and hands out instances through the shared
 * ObjectPooler. PreloadGameplayObject warms the pools for a mode: status bars, text logs, blood
 * and loot in every mode, and the two spawn-effect pools only outside Story. The getters take an
 * object from the matching pool, and enemy prefabs come straight from a serialized array.
 */
using SYTENEX.Combat;
using SYTENEX.Combat.Tower;
using SYTENEX.Common.Pooling;
using UnityEngine;

namespace SYTENEX.Gameplay
{
	[CreateAssetMenu]
	public class GameplayPrefabs : ScriptableObject
	{
		[SerializeField]
		private ObjectPoolItem statusBarPoolItem;

		[SerializeField]
		private ObjectPoolItem textLogPoolItem;

		[SerializeField]
		private ObjectPoolItem bloodPoolItem;
		
		[SerializeField]
		private ObjectPoolItem groundSpawnEffectPoolItem;
		
		[SerializeField]
		private ObjectPoolItem airSpawnEffectPoolItem;
		
		[SerializeField]
		private ObjectPoolItem lootObjectItem;
		
		[SerializeField]
		private GameObject[] enemies;

		public void PreloadGameplayObject(GameMode gameMode)
		{
			ObjectPooler.Instance.PreloadObjectPoolItem(statusBarPoolItem);
			ObjectPooler.Instance.PreloadObjectPoolItem(textLogPoolItem);
			ObjectPooler.Instance.PreloadObjectPoolItem(bloodPoolItem);
			ObjectPooler.Instance.PreloadObjectPoolItem(lootObjectItem);

			// Story mode skips the spawn-effect preload; the spawn getters below still draw from
			// those pools in any mode.
			if (gameMode != GameMode.Story)
			{
				ObjectPooler.Instance.PreloadObjectPoolItem(groundSpawnEffectPoolItem);
				ObjectPooler.Instance.PreloadObjectPoolItem(airSpawnEffectPoolItem);
			}
		}

		/// <summary>
		/// Indexes the array directly; an id outside it throws IndexOutOfRangeException.
		/// </summary>
		public GameObject GetEnemyPrefab(int id)
		{
			return enemies[id];
		}

		public GameObject GetStatusBarInstance()
		{
			return ObjectPooler.Instance.GetPooledObject(statusBarPoolItem);
		}

		public GameObject GetTextLogInstance()
		{
			return ObjectPooler.Instance.GetPooledObject(textLogPoolItem);
		}
		
		public GameObject GetLootItemInstance()
		{
			return ObjectPooler.Instance.GetPooledObject(lootObjectItem);
		}

		/// <summary>
		/// GameUtilities decides ground or air from the spawn position; the bool overload leaves
		/// that choice to the caller.
		/// </summary>
		public GameObject GetSpawnFxInstance(SpawnPositionId spawnPositionId)
		{
			if (GameUtilities.IsGroundSpawnPosition(spawnPositionId))
			{
				return ObjectPooler.Instance.GetPooledObject(groundSpawnEffectPoolItem);	
			}

			return ObjectPooler.Instance.GetPooledObject(airSpawnEffectPoolItem);
		}
		
		public GameObject GetSpawnFxInstance(bool isSpawnOnGround)
		{
			if (isSpawnOnGround)
			{
				return ObjectPooler.Instance.GetPooledObject(groundSpawnEffectPoolItem);	
			}

			return ObjectPooler.Instance.GetPooledObject(airSpawnEffectPoolItem);
		}
}
}
