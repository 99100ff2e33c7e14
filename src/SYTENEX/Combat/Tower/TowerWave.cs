/*
 * Serializable list of EnemyInWave entries making up one wave; it starts empty and callers fill
 * Enemies directly.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SYTENEX.Combat.Tower
{
    [System.Serializable]
    public class TowerWave
    {
        [SerializeField] private List<EnemyInWave> enemies = new List<EnemyInWave>();

        public TowerWave()
        {
            enemies = new List<EnemyInWave>();
        }

        public List<EnemyInWave> Enemies { get { return enemies; } }
    }
}
