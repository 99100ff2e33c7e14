/*
 * Cycles a trap through Unity Invoke calls named by the inherited raise and hide values, which
 * also serve as the animator state names. Raise plays its state and schedules hide after
 * activeDuration. Hide plays its state, disables the damage collider and schedules raise after
 * deactiveDuration. OnActiveDamage enables the collider and plays the trap sound.
 */
using UnityEngine;
using MEC;

namespace SYTENEX.Gameplay
{
    public class BayChongBonLoop : LoopTrap
    {
        [SerializeField]
        protected BoxCollider2D damageCollider;
        [SerializeField]
        protected Animator trapVisual;
        [SerializeField]
        private AudioSource soundTrap;

        protected void OnEnable()
        {
            Invoke(raise, delayActive);
        }

        private void Raise()
        {
            trapVisual.Play(raise);

            Invoke(hide, activeDuration);
        }

        private void Hide()
        {
            trapVisual.Play(hide);

            Invoke(raise, deactiveDuration);

            OnDeactiveDamage();
        }

        public override void OnActiveDamage()
        {
            damageCollider.enabled = true;

            SoundManager.PlaySound(soundTrap);
        }

        public override void OnDeactiveDamage()
        {
            damageCollider.enabled = false;
        }
    }

}
