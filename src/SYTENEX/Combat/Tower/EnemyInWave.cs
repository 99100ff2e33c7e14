/*
 * Describes one serialized enemy entry of a wave: enemy id, level and spawn delay, set in the
 * inspector or through SetEnemyData.
 */
using System;
using UnityEngine;

namespace SYTENEX.Combat.Tower
{
    [Serializable]
    public class EnemyInWave
    {
        [SerializeField, Range(0, 20)] private int enemyId;
        [SerializeField, Range(0f, 10f)] private float delaySpawn;
        [SerializeField] private SpawnPositionId[] spawnPosition;
        [SerializeField, Range(1, 100)] private int level = 1;

        public int EnemyId { get => enemyId; }
        public int Level { get => level; }
        /// <summary>
        /// Integer Random.Range excludes its upper bound, so with three positions each read returns
        /// index 0, 1 or 2, possibly a different one.
        /// </summary>
        public SpawnPositionId SpawnPosition { get => spawnPosition[UnityEngine.Random.Range(0, spawnPosition.Length)]; }
        public float DelaySpawn { get => delaySpawn; }

        public void SetEnemyData(int id, int level, float delaySpawn)
        {
            enemyId = id;
            this.level = level;
            this.delaySpawn = delaySpawn;
        }
    }
}
