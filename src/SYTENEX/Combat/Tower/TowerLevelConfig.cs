/*
 * ScriptableObject holding one tower floor's list of enemy waves, plus a saveTime value that
 * defaults to 60. ClearData swaps in a new empty list, so callers that refill Waves start from
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SYTENEX.Combat.Tower
{
    [CreateAssetMenu]
    public class TowerLevelConfig : ScriptableObject
    {
        [SerializeField] private List<TowerWave> waves;
        [SerializeField] private int saveTime = 60;

        public TowerLevelConfig()
        {
            waves = new List<TowerWave>();
        }

        public List<TowerWave> Waves
        {
            get
            {
                return waves;
            }
        }

        public int SaveTime
        {
            get
            {
                return saveTime;
            }
        }

        public void ClearData()
        {
            waves = new List<TowerWave>();
        }
    }
}
