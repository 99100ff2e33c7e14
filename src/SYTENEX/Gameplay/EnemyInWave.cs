/*
 * One spawn entry of an AmbushWave: pool id, seconds to wait after the previous spawn, spawn
 * level, and ground or air placement. The Range attributes limit inspector editing to ids 0–20,
 * delays 0–10 seconds and levels 1–100; the values are exposed read-only.
 */
using UnityEngine;

namespace SYTENEX.Gameplay
{
    [System.Serializable]
    public class EnemyInWave
    {
        [SerializeField, Range(0, 20)]
        private int enemyId;
        [SerializeField, Range(0, 10)]
        private float delaySpawn;
        [SerializeField, Range(1, 100)]
        private int level = 1;
        [SerializeField]
        private bool isSpawnOnGround = true;

        public int EnemyId
        {
            get
            {
                return enemyId;
            }
        }

        public int Level
        {
            get
            {
                return level;
            }
        }

        public float DelaySpawn
        {
            get
            {
                return delaySpawn;
            }
        }

        public bool IsSpawnOnGround
        {
            get
            {
                return isSpawnOnGround;
            }
        }
    }
}
