/*
 * Extends the character component manager for enemies with a lazily created status bar and
 * distance-based sleeping. In each Update, an enemy far from the player puts all its components to
 * sleep once and skips the base update. Coming back near wakes the components before the base
 * update runs. On death it reports to the gameplay controller, drops loot at its centre and
 * forgets the bar.
 */
using SYTENEX.Combat.Events;
using SYTENEX.Gameplay;
using SYTENEX.Gameplay.View;
using UnityEngine;

namespace SYTENEX.Combat
{
    public class EnemyComponentManager : CharacterComponenManager
    {
        /// <summary>
        /// Stays null until a health change obtains a bar. It is reset to null when the bar
        /// releases itself or the enemy dies, so the next health change fetches a new one.
        /// </summary>
        protected StatusBar statusBar;

        protected override void OnHealthChanged(float currentHealth, float maxHealth)
        {

            ValidateStatusBar();
            // The bar is created lazily; if no instance is available, statusBar is still null
            // here and no bar is shown.
            if (statusBar != null)
            {
                statusBar.UpdatePlayerHealthView(currentHealth, maxHealth);
            }
        }



        public override void Update()
        {
            // The distance check runs every frame, even while asleep, which is what lets the enemy
            // wake up.
            if (!GameplayController.IsNearByPlayer(trans.position))
            {
                if (!isSleeping)
                {
                    // isSleeping keeps OnGoSleep from running again on every frame spent far away.
                    OnGoSleep();
                }
                return;
            }

            if (isSleeping)
            {
                OnWakeUp();
            }

            base.Update();
        }

        public override void OnWakeUp()
        {
            base.OnWakeUp();
            movement.OnWakeUp();
            anim.OnWakeUp();
            statManager.OnWakeUp();
            skillManager.OnWakeUp();
            effectController.OnWakeUp();
        }

        public override void OnGoSleep()
        {
            base.OnGoSleep();
            movement.OnGoSleep();
            anim.OnGoSleep();
            statManager.OnGoSleep();
            skillManager.OnGoSleep();
            effectController.OnGoSleep();
        }

        protected override void OnRunOutOfHeal()
        {
            base.OnRunOutOfHeal();
            GameplayController.ReportEnemyDie();

            GenerateLootItem(centerTrans.position);
            statusBar = null;
        }

        /// <summary>
        /// Asks for a bar only when none is held. The bar is pointed at this enemy, and its release
        /// callback clears the field again.
        /// </summary>
        protected void ValidateStatusBar()
        {
            if (statusBar == null)
            {
                GameObject barInstance = ScriptableObjectData.GameplayPrefabs.GetStatusBarInstance();
                if (barInstance != null)
                {
                    statusBar = barInstance.GetComponent<StatusBar>();
                    statusBar.GetTargetCharacter(this);
                    statusBar.onRelease += OnStatusBarReleased;
                }

            }
        }

        protected void OnStatusBarReleased()
        {
            statusBar = null;
        }
    }
}
