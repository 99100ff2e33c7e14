/*
 * Serializable holder for the inspector-edited list of EnemyInWave entries that AmbushPoint spawns
 * in order.
 */
using System.Collections.Generic;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using SYTENEX.Combat.Tower;

namespace SYTENEX.Gameplay
{
    [System.Serializable]
    public class AmbushWave
    {
        [SerializeField]
        private List<EnemyInWave> enemies;

        public List<EnemyInWave> Enemies
        {
            get
            {
                return enemies;
            }
        }
    }
}
