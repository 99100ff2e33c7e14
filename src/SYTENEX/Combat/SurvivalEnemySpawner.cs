/*
 * Prepares survival mode and then tallies kills per wave. Setup finds the SpawnPositionManager on
 * the object tagged "Respawn", initializes its spawn points and subscribes to the static
 * enemy-death event.
 */
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using SYTENEX.Common.Pooling;
using SYTENEX.Data;
using SYTENEX.Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Combat
{
	public class SurvivalEnemySpawner : MonoBehaviour
	{
		private SpawnPositionManager spawnPositionManager;

		[SerializeField]
		private ShakePreset spawnShakePreset;

		[SerializeField]
		private AudioClip spawnAudio;

		[SerializeField]
		private Text txtWaveNoti;

		[SerializeField]
		private int waveCount;

		[SerializeField]
		private int waveIndex;

		[SerializeField]
		private int enemyCountInWave;

		[SerializeField]
		private int enemyIndex;

		[SerializeField]
		private int enemyKilledInWave;

		private IEnumerator spawnCoroutine;

		private Dictionary<int, ObjectPoolItem> enemyPoolItemDictionary = new Dictionary<int, ObjectPoolItem>();

		public void SetUpSurvivalConfig()
		{
			// Throws if no object carries the Respawn tag, because the lookup result is used
			// directly.
			spawnPositionManager = GameObject.FindGameObjectWithTag("Respawn").GetComponent<SpawnPositionManager>();
			spawnPositionManager.InitSpawnPosition();
			// The handler is attached to a static event and stays attached, so calling this twice
			// counts each death twice.
			GameplayController.onEnemyDie += OnEnemyDieHandler;
		}

		private void OnEnemyDieHandler()
		{
			enemyKilledInWave++;
			if (enemyKilledInWave == enemyCountInWave)
			{
			}
		}

		private void FinishAWave()
		{
			// Once waveIndex reaches waveCount, the tower is cleared and DoSlowMotionEffect(1.5f)
			// runs; with waveCount 3, that happens on the third call.
			waveIndex++;
			if (waveIndex >= waveCount)
			{
				GameplayManager.Instance.GameController.ClearTower();
				GameplayManager.Instance.GameController.DoSlowMotionEffect(1.5f);
			}
		}
	}
}
