/*
 * Locks the player into an arena once a collider accepted by
 * DefinedImpactableObject.IsContainObject enters its trigger, spawns a configured wave of enemies
 * one by one, and opens again once the number of deaths reaches the wave's enemy count. Entering
 * the trigger places two walls and their animated visuals, then starts an MEC coroutine that
 * spawns enemies on per-enemy delays. Each spawned enemy's onDead event raises a kill counter, and
 * ClearAmbush runs when that counter reaches the count. A player revival arrives through the
 * static GameplayController.onPlayerRevival event while the ambush runs; it stops spawning,
 * removes the walls, hides surviving enemies and re-arms the trigger. isAmbushTriggerd, totalDead
 * and listAliveEnemy are the state these paths share.
 */
using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using MEC;
using Spine;
using Spine.Unity;
using SYTENEX.Combat;
using SYTENEX.Combat.Tower;
using SYTENEX.Common.Pooling;
using UnityEngine;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace SYTENEX.Gameplay
{
	public class ClampAmbushArea : MonoBehaviour
	{
		#region 1. Member and variables

		/// <summary>
		/// Wave definition read when spawning starts; its Enemies list gives the spawn order and,
		/// for each enemy, a delay, ground or air placement, a level and an enemy id.
		/// </summary>
		[SerializeField] private AmbushWave ambushWave;
		/// <summary>
		/// Makes the trigger fire once per attempt. It is set on entry and cleared by ResetAmbush,
		/// and ClearAmbush stops listening for revivals, so a won arena stays spent.
		/// </summary>
		[SerializeField] private bool isAmbushTriggerd;
		/// <summary>
		/// Handle of the running spawn coroutine, used to pause, resume or kill it.
		/// </summary>
		private CoroutineHandle ambushWaveCoroutineHandle;

        [SerializeField] private ShakePreset spawnShakePreset;
        [SerializeField] private AudioClip spawnAudio;

        [HeaderAttribute("AmbushConfig")]
		[SerializeField] private float areaSize = 15;

        /// <summary>
        /// Number of enemies in the wave. It is set when the spawn coroutine starts and compared
        /// with totalDead to detect completion.
        /// </summary>
        private int totalEnemy;
        /// <summary>
        /// Deaths counted in the current attempt; on revival they are handed back through
        /// RevertKills and the count is zeroed.
        /// </summary>
        [SerializeField] private int totalDead;
        
        [SerializeField] private Transform leftWall;
        [SerializeField] private Transform rightWall;
        [SerializeField] private SkeletonAnimation leftWallVisual;
        [SerializeField] private SkeletonAnimation rightWallVisual;
        
		/// <summary>
		/// Pool descriptors cached per enemy id, so each prefab is looked up once per area.
		/// </summary>
		private Dictionary<int,ObjectPoolItem> enemyPoolItemDictionary = new Dictionary<int, ObjectPoolItem>();
		
		[SerializeField] UnityEvent onAmbushCleard = new UnityEvent();
		/// <summary>
		/// Enemies spawned in this attempt that have not died yet; ResetAmbush hides them and
		/// removes its death callback from them.
		/// </summary>
		List<CharacterComponenManager> listAliveEnemy = new List<CharacterComponenManager>();
		#endregion

		#region 2. Trigger Enter
		void OnTriggerEnter2D(Collider2D col)
		{
			// Returns early while the ambush is running or spent, so further overlaps start
			// nothing.
			if (isAmbushTriggerd) return;
			
			if(!DefinedImpactableObject.IsContainObject(col))return;
			
			
			// Subscribed only while the ambush is running; ClearAmbush, CloseAmbush and OnDestroy
			// unsubscribe so a finished or destroyed arena ignores later revivals.
			GameplayController.onPlayerRevival += ResetAmbush;
			isAmbushTriggerd = true;
			TriggerAmbush();
		}
		
		#endregion

		#region 3. Trigger

        /// <summary>
        /// Order: the walls enclose the area, their visuals play the intro, then spawning starts.
        /// The first enemy can appear no earlier than the next frame.
        /// </summary>
        private void TriggerAmbush()
        {
            SetUpBlock();
            SetUpVisual();
            ambushWaveCoroutineHandle = Timing.RunCoroutine(DoAmbushSpawnEnemies());
        }

        private void SetUpBlock()
        {
            // Unparented so the walls keep their world position, and so that deactivating this
            // object later does not hide them; ClearAmbush and CloseAmbush switch them off
            // explicitly.
            leftWall.SetParent(null);
            leftWall.gameObject.SetActive(true);
            leftWall.position = transform.position + Vector3.left * areaSize / 2;

            rightWall.SetParent(null);
            rightWall.gameObject.SetActive(true);
            rightWall.position = transform.position + Vector3.right * areaSize / 2;
        }

        private void SetUpVisual()
        {
            // The visuals stay children and are placed in local space at the same half-width
            // offsets as the walls.
            leftWallVisual.transform.localPosition = Vector3.left * areaSize / 2;
            leftWallVisual.gameObject.SetActive(true);
            // Plays the non-looping intro on track 0. Its Complete callback then switches the same
            // track to the looping idle animation.
            TrackEntry leftEntry = leftWallVisual.AnimationState.SetAnimation(0, "InTro", false);
            leftEntry.Complete += (trackEntry =>
            {
                leftWallVisual.AnimationState.SetAnimation(0, "Idle", true);
            });

            rightWallVisual.transform.localPosition = Vector3.right * areaSize / 2;
            rightWallVisual.gameObject.SetActive(true);
            // Same intro-then-idle sequence for the right wall.
            TrackEntry rightEntry = rightWallVisual.AnimationState.SetAnimation(0, "InTro", false);
            rightEntry.Complete += (trackEntry =>
            {
                rightWallVisual.AnimationState.SetAnimation(0, "Idle", true);
            });
        }

        #endregion

        #region 4. Ambush Coroutine

        /// <summary>
        /// While the coroutine is paused it does not step, so its elapse counter stops and the
        /// pending spawn delay continues where it left off after a resume.
        /// </summary>
        private void ResumeAmbushCoroutine()
        {
            Timing.ResumeCoroutines(ambushWaveCoroutineHandle);
        }

        private void PauseAmbushCoroutine()
        {
            Timing.PauseCoroutines(ambushWaveCoroutineHandle);
        }
        
        private IEnumerator<float> DoAmbushSpawnEnemies()
        {
            // Seconds since the previous spawn, or since the start; each enemy's DelaySpawn is
            // measured from the spawn before it.
            float elapse = 0f;
            int index = 0;
            List<EnemyInWave> enemies = ambushWave.Enemies;
            totalEnemy = enemies.Count;
            while (index < totalEnemy)
            {
                // Strict comparison. On the first pass elapse is still 0, so even a zero delay
                // waits one frame, and no more than one enemy spawns per frame. With delays 1 and
                // 0.5, the first enemy appears on the first frame where more than 1 s has
                // accumulated, and the second appears 0.5 s after that.
                if (elapse > enemies[index].DelaySpawn)
                {
                    SpawnEnemy(enemies[index]);
                    elapse = 0f;
                    ++index;
                }

                yield return 0f;
                elapse += Time.deltaTime;
            }
        }

        #endregion

        #region 5. Spawn
        
        /// <summary>
        /// Takes a pooled instance of the enemy's prefab, then positions it, sets its level,
        /// activates it, plays the spawn effect and registers it for death tracking. Throws if the
        /// pool returns null or the instance has no CharacterComponenManager.
        /// </summary>
        private void SpawnEnemy(EnemyInWave enemyInWave)
        {
            //Init ObjectPoolItem
            if (!enemyPoolItemDictionary.ContainsKey(enemyInWave.EnemyId))
            {
                ObjectPoolItem item = new ObjectPoolItem();
                item.poolItem = ScriptableObjectData.GameplayPrefabs.GetEnemyPrefab(enemyInWave.EnemyId);
                enemyPoolItemDictionary.Add(enemyInWave.EnemyId,item);
            }
            
            //Spawn Enemy
            GameObject enemyBody = ObjectPooler.Instance.GetPooledObject(enemyPoolItemDictionary[enemyInWave.EnemyId]);
            if (enemyBody != null)
            {
                CharacterComponenManager enemyManager = enemyBody.GetComponent<CharacterComponenManager>();

                if (enemyManager != null)
                {
                    // Ground enemies start at the area's height; others start between 3.5 and 4
                    // units above it.
                    Vector3 spawnPos = enemyInWave.IsSpawnOnGround ? transform.position : transform.position + Vector3.up * UnityEngine.Random.Range(3.5f,4f);
                    // The horizontal offset keeps at least one unit clear of each wall: with
                    // areaSize 15 the range is -6.5 to 6.5 around the centre.
                    spawnPos.x += UnityEngine.Random.Range(-areaSize/2 + 1,areaSize/2 - 1);
                    enemyManager.Transform.position = spawnPos;
                    // Position and level are assigned while the object is still inactive, before
                    // SetActive and Ready.
                    enemyManager.StatManager.SpawnedLevel = enemyInWave.Level;
                    enemyBody.SetActive(true);
                    enemyManager.Ready();
                    SpawnFxItem(spawnPos);
                    
                    //Check Enemy Dead for finish Ambush
                    enemyManager.onDead += OnSomeEnemyDead;
                    // Tracked so that a revival can hide the enemies still alive.
                    listAliveEnemy.Add(enemyManager);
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

        /// <summary>
        /// Unsubscribes first, so an instance reused later does not report to this area again.
        /// ClearAmbush runs when totalDead equals totalEnemy, the size of the whole wave, so the
        /// arena opens at the death that brings the count to the wave size.
        /// </summary>
        private void OnSomeEnemyDead(CharacterComponenManager deadEnemy)
        {
            deadEnemy.onDead -= OnSomeEnemyDead;
            totalDead++;
            if (totalDead == totalEnemy)
            {
                ClearAmbush();
            }

            // Removing the dead enemy here keeps ResetAmbush from hiding an enemy that has already
            // died.
            if (listAliveEnemy.Contains(deadEnemy))
            {
                listAliveEnemy.Remove(deadEnemy);
            }
        }
        #endregion

        #region 6. Visual FX
        
        void SpawnFxItem(Vector3 position)
        {
            // Classifies the spawn by height. Ground spawns share the area's y and air spawns are
            // at least 3.5 units higher, so a one-unit threshold separates them.
            bool isSpawnOnGround = System.Math.Abs(position.y - transform.position.y) < 1;
            var item = isSpawnOnGround
                ? ScriptableObjectData.GameplayPrefabs.GetSpawnFxInstance(SpawnPositionId.Ground1)
                : ScriptableObjectData.GameplayPrefabs.GetSpawnFxInstance(SpawnPositionId.Above1);

            // Ground effects go through SpineEffectAnimationEventTrigger, which is initialised,
            // positioned and played; air effects are simply placed and activated.
            if (isSpawnOnGround)
            {
                var effController = item.GetComponent<SpineEffectAnimationEventTrigger>();
                effController.Init();
                effController.position = position;
                effController.PlayDefinedDefaultAnimation();
            }
            else
            {
                item.transform.position = position;
                item.SetActive(true);
            }

            // Each spawn also shakes the camera with the serialized preset and plays the spawn
            // sound once.
            ProCamera2DShake.Instance.Shake(spawnShakePreset.Duration, spawnShakePreset.Strength, spawnShakePreset.Vibrato, 
                spawnShakePreset.Randomness, spawnShakePreset.InitialAngle, spawnShakePreset.Rotation, spawnShakePreset.Smoothness, spawnShakePreset.IgnoreTimeScale);
            SoundManager.Instance.PlayOneShot(spawnAudio);
        }

        /// <summary>
        /// Ends a won ambush. It stops listening for revivals, removes the walls and raises
        /// onAmbushCleard. It then plays each visual's closing animation, hides each visual when
        /// that animation finishes, and deactivates the whole area after a fixed 2.17 s.
        /// </summary>
        private void ClearAmbush()
        {
            GameplayController.onPlayerRevival -= ResetAmbush;
            leftWall.gameObject.SetActive(false);
            rightWall.gameObject.SetActive(false);
            
            onAmbushCleard.Invoke();
            
            TrackEntry leftEntry = leftWallVisual.AnimationState.SetAnimation(0, "Close", false);
            leftEntry.Complete += (trackEntry =>
            {
                leftWallVisual.gameObject.SetActive(false);
            });
            
            TrackEntry rightEntry = rightWallVisual.AnimationState.SetAnimation(0, "Close", false);
            rightEntry.Complete += (trackEntry =>
            {
                rightWallVisual.gameObject.SetActive(false);
            });
            // Invoke calls DisableAmbush by name on this component after the delay. Deactivating
            // this object also hides the child visuals if their closing animation has not
            // finished.
            Invoke(nameof(DisableAmbush),2.17f);

        }
        #endregion


        #region 7. Reset

        /// <summary>
        /// Called on player revival: stops the wave's spawning, removes walls, re-arms the trigger,
        /// and gives back the kills of this attempt so they are not counted twice.
        /// </summary>
        private void ResetAmbush(int checkPointIndex)
        {
            // Spawning is killed first, so no enemy appears after the reset.
            Timing.KillCoroutines(ambushWaveCoroutineHandle);
            // Hides the walls and visuals at once, without the closing animation, and unsubscribes
            // from revivals until the trigger is entered again.
            CloseAmbush();
            isAmbushTriggerd = false;
            if (totalDead > 0)
            {
                GameplayManager.Instance.GameController.RevertKills(totalDead);
                totalDead = 0;
            }

            // Survivors are deactivated and their death callback is removed, so later deaths or
            // reuse of those instances cannot change this area's count.
            for (int i = 0; i < listAliveEnemy.Count; i++)
            {
                listAliveEnemy[i].gameObject.SetActive(false);
                listAliveEnemy[i].onDead -= OnSomeEnemyDead;
            }

            listAliveEnemy = new List<CharacterComponenManager>();
        }

        private void CloseAmbush()
        {
            GameplayController.onPlayerRevival -= ResetAmbush;
            leftWall.gameObject.SetActive(false);
            rightWall.gameObject.SetActive(false);
            leftWallVisual.gameObject.SetActive(false);
            rightWallVisual.gameObject.SetActive(false);
        }

        private void DisableAmbush()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The revival event is static, so without unsubscribing it would keep calling into a
        /// destroyed component; the spawn coroutine is killed here as well.
        /// </summary>
        private void OnDestroy()
        {
            Timing.KillCoroutines(ambushWaveCoroutineHandle);
            GameplayController.onPlayerRevival -= ResetAmbush;
        }

        #endregion
	}
}
