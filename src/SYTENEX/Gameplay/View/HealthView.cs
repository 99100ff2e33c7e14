using DG.Tweening;
using UnityEngine;

namespace SYTENEX.Gameplay.View
{
    /// <summary>
    /// Base of the player health views. A subclass draws current/max health and keeps its running
    /// tween in healSliderTweener, so a new value can cancel the old one.
    /// </summary>
    public abstract class HealthView : MonoBehaviour
    {
        protected Tweener healSliderTweener;

        public abstract void UpdatePlayerHealthView(float currentHealth, float maxHealth);
    }
}
