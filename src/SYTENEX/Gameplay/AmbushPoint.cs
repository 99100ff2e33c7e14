/*
 * Runs a one-time enemy ambush inside a 2D trigger zone. The first time an accepted collider
 * enters, a MEC coroutine starts spawning the wave's enemies one at a time, each after its own
 * delay. Leaving the zone pauses that coroutine and re-entering resumes it, so spawn timing only
 * advances while the collider is inside. Each spawned enemy is taken from the object pool and gets
 * a spawn effect, a camera shake and a sound. Its death is counted, and when the dead count equals
 * the wave size, onAmbushCleard is invoked. After the last spawn, the point deactivates its own
 * GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using MEC;
using SYTENEX.Combat;
using SYTENEX.Combat.Tower;
using SYTENEX.Common.Pooling;

namespace SYTENEX.Gameplay
{
    public class AmbushPoint : MonoBehaviour
    {
        [SerializeField]
        private bool isPlayerInAmbush;
        [SerializeField]
        private AmbushWave ambushWave;
        [SerializeField]
        private bool isAmbushTriggerd;
        [SerializeField]
        private ShakePreset spawnShakePreset;
        [SerializeField]
        private AudioClip spawnAudio;
        [SerializeField]
        private UnityEngine.Events.UnityEvent onAmbushCleard =
            new UnityEngine.Events.UnityEvent();
        /// <summary>
        /// Width of the horizontal strip that enemies spawn in, centred on this transform; 10 gives
        /// an x offset between -5 and 5.
        /// </summary>
        [SerializeField]
        private float ambushRange = 10.0f;
        private CoroutineHandle ambushWaveCoroutineHandle;

        private int totalEnemy;
        private int totalDead;

        /// <summary>
        /// One ObjectPoolItem per enemy id, built on first use, so later spawns of the same id go
        /// through the same pool entry.
        /// </summary>
        private Dictionary<int, ObjectPoolItem> enemyPoolItemDictionary =
            new Dictionary<int, ObjectPoolItem>();

        /// <summary>
        /// First entry starts the ambush, later entries resume it, and an exit pauses it only once
        /// it has been triggered.
        /// </summary>
        private bool IsPlayerInAmbush
        {
            set
            {
                this.isPlayerInAmbush = value;

                if (isPlayerInAmbush)
                {
                    if (isAmbushTriggerd)
                    {
                        ResumeAmbushCoroutine();
                    }
                    else
                    {
                        isAmbushTriggerd = true;
                        isPlayerInAmbush = true;

                        TriggerAmbush();
                    }
                }
                else
                {
                    if (isAmbushTriggerd)
                    {
                        PauseAmbushCoroutine();
                    }
                }
            }
        }

        /// <summary>
        /// Only colliders accepted by DefinedImpactableObject.IsContainObject change the ambush
        /// state.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D col)
        {
            if (DefinedImpactableObject.IsContainObject(col))
            {
                this.IsPlayerInAmbush = true;
            }
        }

        private void OnTriggerExit2D(Collider2D col)
        {
            if (DefinedImpactableObject.IsContainObject(col))
            {
                this.IsPlayerInAmbush = false;
            }
        }

        /* =====================AMBUSH WAVING=========================== */

        private void TriggerAmbush()
        {
            ambushWaveCoroutineHandle = Timing.RunCoroutine(DoAmbushSpawnEnemies());
        }

        private void ResumeAmbushCoroutine()
        {
            Timing.ResumeCoroutines(ambushWaveCoroutineHandle);
        }

        private void PauseAmbushCoroutine()
        {
            Timing.PauseCoroutines(ambushWaveCoroutineHandle);
        }

        private void OnDestroy()
        {
            Timing.KillCoroutines(ambushWaveCoroutineHandle);
        }

        /// <summary>
        /// Elapsed time is added after each yield and reset on each spawn, so it measures time
        /// since the previous spawn, and a spawn needs it strictly above DelaySpawn. With delays 0
        /// and 1.5, the first pass fails 0 &gt; 0 and the next frame spawns enemy 0. Enemy 1 then
        /// appears on the first frame after more than 1.5 seconds have built up.
        /// </summary>
        private IEnumerator<float> DoAmbushSpawnEnemies()
        {
            float elapse = 0f;
            int index = 0;
            List<EnemyInWave> enemies = ambushWave.Enemies;

            // Stored for OnSomeEnemyDead; an empty list skips the loop and deactivates the point
            // without ever invoking onAmbushCleard.
            totalEnemy = enemies.Count;

            while (index < totalEnemy)
            {
                if (elapse > enemies[index].DelaySpawn)
                {
                    SpawnEnemy(enemies[index]);

                    elapse = 0f;
                    index++;
                }

                yield return 0f;

                elapse += Time.deltaTime;
            }

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Throws rather than skipping when the pool returns no object or the object lacks
        /// CharacterComponenManager.
        /// </summary>
        private void SpawnEnemy(EnemyInWave enemyInWave)
        {
            if (!enemyPoolItemDictionary.ContainsKey(enemyInWave.EnemyId))
            {
                var poolItem = new ObjectPoolItem();
                poolItem.poolItem =
                    ScriptableObjectData.GameplayPrefabs.GetEnemyPrefab(enemyInWave.EnemyId);
                enemyPoolItemDictionary.Add(enemyInWave.EnemyId, poolItem);
            }

            GameObject enemyObject =
                ObjectPooler.Instance.GetPooledObject(enemyPoolItemDictionary[enemyInWave.EnemyId]);

            if (enemyObject != null)
            {
                CharacterComponenManager enemy = enemyObject.GetComponent<CharacterComponenManager>();

                if (enemy != null)
                {
                    // Air spawns start 4 units above the point; SpawnFxItem relies on that gap to
                    // pick the effect.
                    var spawnPosition = enemyInWave.IsSpawnOnGround ?
                        this.transform.position :
                        this.transform.position + Vector3.up * 4;

                    spawnPosition.x += Random.Range(-ambushRange / 2, ambushRange / 2);
                    enemy.Transform.position = spawnPosition;
                    enemy.StatManager.SpawnedLevel = enemyInWave.Level;

                    enemyObject.SetActive(true);
                    enemy.Ready();

                    SpawnFxItem(spawnPosition);

                    // Subscribed on each spawn; the handler removes itself, so each spawn adds to
                    // totalDead at most once.
                    enemy.onDead += OnSomeEnemyDead;
                }
                else
                {
                    throw new MissingComponentException();
                }
            }
            else
            {
                throw new System.NullReferenceException();
            }
        }

        void OnSomeEnemyDead(CharacterComponenManager deadEnemy)
        {
            deadEnemy.onDead -= OnSomeEnemyDead;

            totalDead++;

            // Equality means the event fires on the one death that completes the wave.
            if (totalDead == totalEnemy)
            {
                onAmbushCleard.Invoke();
            }
        }

        private void SpawnFxItem(Vector3 position)
        {
            // Spawn heights are either this point's y or 4 units above it, so a 1-unit tolerance
            // separates ground spawns from air spawns.
            bool isGround = System.Math.Abs(position.y - this.transform.position.y) < 1;

            GameObject spawnFx = isGround
                ? ScriptableObjectData.GameplayPrefabs.GetSpawnFxInstance(SpawnPositionId.Ground1)
                : ScriptableObjectData.GameplayPrefabs.GetSpawnFxInstance(SpawnPositionId.Above1);

            if (isGround)
            {
                var animationTrigger = spawnFx.GetComponent<SpineEffectAnimationEventTrigger>();

                animationTrigger.Init(true);
                animationTrigger.position = position;
                animationTrigger.PlayDefinedDefaultAnimation(true, false);
            }
            else
            {
                spawnFx.transform.position = position;
                spawnFx.SetActive(true);
            }

            ProCamera2DShake.Instance.Shake(spawnShakePreset.Duration,
                spawnShakePreset.Strength,
                spawnShakePreset.Vibrato,
                spawnShakePreset.Randomness,
                spawnShakePreset.InitialAngle,
                spawnShakePreset.Rotation,
                spawnShakePreset.Smoothness,
                spawnShakePreset.IgnoreTimeScale);

            SoundManager.Instance.PlayOneShot(spawnAudio);
        }
    }

}
