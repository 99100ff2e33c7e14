/*
 * A health view that shows the player's health as an image fill, tweening over 0.2 s to current
 * divided by max; 50 of 200 fills to 0.25.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Gameplay.View
{
    public class HealthBar : HealthView
    {

        [SerializeField] private Image progress;

        public override void UpdatePlayerHealthView(float currentHealth, float maxHealth)
        {
            float healthRate = currentHealth / maxHealth;
            // Kills the previous tween, held in a field inherited from HealthView, so rapid
            // updates end on the newest value.
            healSliderTweener?.Kill();
            healSliderTweener = progress.DOFillAmount(healthRate, 0.2f);
        }
    }
}
