/*
 * A trap whose damage phases alternate on timers. Once either OnActiveDamage or OnDeactiveDamage
 * runs, each schedules the other by name through Invoke, activeDuration or deactiveDuration later.
 */
using UnityEngine;

namespace SYTENEX.Gameplay
{
    public class LoopTrap : Trap
    {
        [SerializeField] protected float delayActive;
        [SerializeField] protected float activeDuration = 2;
        [SerializeField] protected float deactiveDuration = 2;

        public virtual void OnActiveDamage()
        {
            // Invoke finds the method by name on this object, so an override in a subclass is what
            // runs; an override must call base to keep the alternation going.
            Invoke(onDeactiveDamage, activeDuration);
        }

        public virtual void OnDeactiveDamage()
        {
            Invoke(onActiveDamage, deactiveDuration);
        }
    }
}
