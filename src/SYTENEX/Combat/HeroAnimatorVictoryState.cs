/*
 * Uses VictoryState's behaviour unchanged for the hero.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroAnimatorVictoryState : VictoryState
    {
        public HeroAnimatorVictoryState()
        {
        }

       
    }
}//End SYTENEX.Combat
