/*
 * Holds six spawn points placed in the scene, keyed by SpawnPositionId. InitSpawnPosition must run
 * before GetSpawnPosition, which picks a randomized point near Ground2.
 */
using System.Collections.Generic;
using SYTENEX.Combat.Tower;
using UnityEngine;

namespace SYTENEX.Combat
{
	public class SpawnPositionManager : MonoBehaviour
	{
		[SerializeField]
		private Transform ground1Pos;

		[SerializeField]
		private Transform ground2Pos;

		[SerializeField]
		private Transform ground3Pos;

		[SerializeField]
		private Transform above1Pos;

		[SerializeField]
		private Transform above2Pos;

		[SerializeField]
		private Transform above3Pos;

		/// <summary>
		/// Filled from the Transforms' world positions at init time, so later movement of those
		/// Transforms is not reflected here.
		/// </summary>
		private Dictionary<SpawnPositionId, Vector3> spawnPositionDictionary = new Dictionary<SpawnPositionId, Vector3>();

		/// <summary>
		/// Dictionary.Add throws on a repeated key, so this can run only once per instance.
		/// </summary>
		public void InitSpawnPosition()
		{
			spawnPositionDictionary.Add(SpawnPositionId.Ground1, ground1Pos.position);
			spawnPositionDictionary.Add(SpawnPositionId.Ground2, ground2Pos.position);
			spawnPositionDictionary.Add(SpawnPositionId.Ground3, ground3Pos.position);
			spawnPositionDictionary.Add(SpawnPositionId.Above1, above1Pos.position);
			spawnPositionDictionary.Add(SpawnPositionId.Above2, above2Pos.position);
			spawnPositionDictionary.Add(SpawnPositionId.Above3, above3Pos.position);
		}

		/// <summary>
		/// For either value of isSpawnOnGround, returns Ground2 shifted along x by a random amount
		/// in [-7, 7]; for example, Ground2 at (2, -3, 0) with a roll of -4 gives (-2, -3, 0).
		/// </summary>
		public Vector3 GetSpawnPosition(bool isSpawnOnGround = true)
		{
			if (isSpawnOnGround)
			{
				return spawnPositionDictionary[SpawnPositionId.Ground2] + Vector3.right * UnityEngine.Random.Range(-7f, 7f);
			}
			return spawnPositionDictionary[SpawnPositionId.Ground2] + Vector3.right * UnityEngine.Random.Range(-7f, 7f);
		}
	}
}
