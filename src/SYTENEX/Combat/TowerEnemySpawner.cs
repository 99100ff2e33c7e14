/*
 * Runs a tower level as a sequence of waves read from a TowerLevelConfig. SetUpTowerConfig must
 * run first: it finds the tagged SpawnPositionManager, records the wave count and subscribes to
 * enemy deaths. StartLevel then opens wave one, whose enemies a coroutine spawns one by one from
 * per-id pools. Each death raises the wave's kill count; when it equals the enemy count, the next
 * wave starts or the tower is cleared. Separately, SaveTimeOver starts falling stones that keep
 * dropping until StopFallingStone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using SYTENEX.Common.Pooling;
using SYTENEX.Combat.Tower;
using SYTENEX.Data;
using SYTENEX.Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Combat
{
	public class TowerEnemySpawner : MonoBehaviour
	{
		private SpawnPositionManager spawnPositionManager;

		private TowerLevelConfig towerLevelConfig;

		private TowerWave towerWave;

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

		[SerializeField]
		private ShakePreset shakeOnStartFallStone;

		[SerializeField]
		private ObjectPoolItem stonePoolItem;

		[SerializeField]
		private ParticleSystem fxStoneFall;

		private IEnumerator fallStoneCoroutine;

		/// <summary>
		/// Set by SaveTimeOver and stays true after StopFallingStone.
		/// </summary>
		private bool isSaveTimeOver;

		/// <summary>
		/// One ObjectPoolItem per enemy id, created on the first spawn so that every later spawn of
		/// that id reuses the same pool.
		/// </summary>
		private Dictionary<int, ObjectPoolItem> enemyPoolItemDictionary = new Dictionary<int, ObjectPoolItem>();

		public bool IsSaveTimeOver
		{
			get
			{
				return isSaveTimeOver;
			}
		}

		/// <summary>
		/// Must run before StartLevel, which reads towerLevelConfig; waveCount is fixed here from
		/// the config's wave list.
		/// </summary>
		public void SetUpTowerConfig(TowerLevelConfig config)
		{
			spawnPositionManager = GameObject.FindGameObjectWithTag("Respawn").GetComponent<SpawnPositionManager>();
			towerLevelConfig = config;
			waveCount = towerLevelConfig.Waves.Count;
			spawnPositionManager.InitSpawnPosition();
			GameplayController.onEnemyDie += OnEnemyDieHandler;
		}

		private void OnEnemyDieHandler()
		{
			enemyKilledInWave++;
			// Each wave's counters are reset before it spawns, so the kill that brings the count
			// up to the wave size triggers one advance.
			if (enemyKilledInWave == enemyCountInWave)
			{
				FinishAWave();
			}
		}

		public void StartLevel()
		{
			waveIndex = 0;
			// Throws if the config has no waves.
			towerWave = towerLevelConfig.Waves[waveIndex];
			enemyIndex = 0;
			enemyCountInWave = towerWave.Enemies.Count;
			enemyKilledInWave = 0;
			// The first wave starts after a two-second delay; later waves start immediately from
			// FinishAWave.
			Invoke("SpawnCurrentWave", 2f);
		}

		private void SpawnCurrentWave()
		{
			// The label is 1-based, so waveIndex 0 reads "Wave 1".
			txtWaveNoti.text = "Wave " + (waveIndex + 1);
			txtWaveNoti.gameObject.SetActive(true);
			spawnCoroutine = DoSpawnWaveCoroutine();
			StartCoroutine(spawnCoroutine);
		}

		public void StopSpawnEnemy()
		{
			if (spawnCoroutine != null)
			{
				StopCoroutine(spawnCoroutine);
			}
		}

		private IEnumerator DoSpawnWaveCoroutine()
		{
			while (enemyIndex < enemyCountInWave)
			{
				// Each enemy waits out its own DelaySpawn after the previous spawn, so delays of
				// 1, 2 and 0.5 place spawns at 1, 3 and 3.5 seconds.
				yield return WaitForSec.Wait(towerWave.Enemies[enemyIndex].DelaySpawn);
				SpawnEnemy(towerWave.Enemies[enemyIndex].EnemyId, towerWave.Enemies[enemyIndex].Level);
				enemyIndex++;
			}
		}

		private void FinishAWave()
		{
			waveIndex++;
			// With three waves, finishing wave index 2 moves waveIndex to 3 and clears the tower;
			// otherwise the next wave's counters are reset before it spawns.
			if (waveIndex >= waveCount)
			{
				GameplayManager.Instance.GameController.ClearTower();
				GameplayManager.Instance.GameController.DoSlowMotionEffect(1.5f);
			}
			else
			{
				towerWave = towerLevelConfig.Waves[waveIndex];
				enemyIndex = 0;
				enemyCountInWave = towerWave.Enemies.Count;
				enemyKilledInWave = 0;
				SpawnCurrentWave();
			}
		}

		private void SpawnEnemy(int id, int level)
		{
			if (!enemyPoolItemDictionary.ContainsKey(id))
			{
				ObjectPoolItem objectPoolItem = new ObjectPoolItem();
				objectPoolItem.poolItem = ScriptableObjectData.GameplayPrefabs.GetEnemyPrefab(id);
				enemyPoolItemDictionary.Add(id, objectPoolItem);
			}
			// Throws NullReferenceException when the pool yields nothing, and
			// MissingComponentException when the object lacks CharacterComponenManager.
			GameObject pooledObject = ObjectPooler.Instance.GetPooledObject(enemyPoolItemDictionary[id]);
			if (pooledObject != null)
			{
				CharacterComponenManager enemy = pooledObject.GetComponent<CharacterComponenManager>();
				if (enemy)
				{
					bool isSpawnOnGround = !ScriptableObjectData.EnemyCollection.IsFlyEnemy(id);
					Vector3 spawnPosition = spawnPositionManager.GetSpawnPosition(isSpawnOnGround);
					enemy.Transform.position = spawnPosition;
					// Position and level are written while the object is still inactive, before
					// SetActive and Ready.
					enemy.StatManager.SpawnedLevel = level;
					pooledObject.SetActive(true);
					enemy.Ready();
					SpawnFxItem(spawnPosition, isSpawnOnGround);
					return;
				}
				throw new MissingComponentException();
			}
			throw new NullReferenceException();
		}

		private void SpawnFxItem(Vector3 position, bool isSpawnOnGround = true)
		{
			GameObject spawnFxInstance = ScriptableObjectData.GameplayPrefabs.GetSpawnFxInstance(isSpawnOnGround);
			// Ground enemies get a Spine effect played at the point, while flying ones get a plain
			// object placed and activated; both cases shake the camera and play the spawn sound.
			if (isSpawnOnGround)
			{
				SpineEffectAnimationEventTrigger spawnFx = spawnFxInstance.GetComponent<SpineEffectAnimationEventTrigger>();
				spawnFx.Init(true);
				spawnFx.position = position;
				spawnFx.PlayDefinedDefaultAnimation(true, false);
			}
			else
			{
				spawnFxInstance.transform.position = position;
				spawnFxInstance.SetActive(true);
			}
			ProCamera2DShake.Instance.Shake(spawnShakePreset.Duration, spawnShakePreset.Strength, spawnShakePreset.Vibrato, spawnShakePreset.Randomness, spawnShakePreset.InitialAngle, spawnShakePreset.Rotation, spawnShakePreset.Smoothness, spawnShakePreset.IgnoreTimeScale);
			SoundManager.Instance.PlayOneShot(spawnAudio);
		}

		public void SaveTimeOver()
		{
			// The coroutine reference is kept so that StopFallingStone can stop this instance.
			fallStoneCoroutine = DoFallStones();
			StartCoroutine(fallStoneCoroutine);
			isSaveTimeOver = true;
			fxStoneFall.Play();
		}

		public void StopFallingStone()
		{
			if (fallStoneCoroutine != null)
			{
				StopCoroutine(fallStoneCoroutine);
			}
			fxStoneFall.Stop();
		}

		private IEnumerator DoFallStones()
		{
			ProCamera2DShake.Instance.Shake(shakeOnStartFallStone.Duration, shakeOnStartFallStone.Strength, shakeOnStartFallStone.Vibrato, shakeOnStartFallStone.Randomness, shakeOnStartFallStone.InitialAngle, shakeOnStartFallStone.Rotation, shakeOnStartFallStone.Smoothness, shakeOnStartFallStone.IgnoreTimeScale);
			yield return WaitForSec.Wait(1f);
			// Loops until StopFallingStone runs or the object is disabled; after a one-second
			// wait, a stone drops every 0.7 to 1.3 seconds.
			while (true)
			{
				FallAStone();
				yield return WaitForSec.Wait(1f + UnityEngine.Random.Range(-0.3f, 0.3f));
			}
		}

		private void FallAStone()
		{
			GameObject pooledObject = ObjectPooler.Instance.GetPooledObject(stonePoolItem);
			FallenStone stone = pooledObject.GetComponent<FallenStone>();
			// Stones start at y 13, with x random in [-10.5, 10.5].
			stone.FallFromPosition(new Vector3(UnityEngine.Random.Range(-10.5f, 10.5f), 13f, 0f));
		}
	}
}
