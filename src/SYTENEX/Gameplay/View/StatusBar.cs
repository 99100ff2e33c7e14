using DG.Tweening;
using SYTENEX.Combat;
using UnityEngine;

namespace SYTENEX.Gameplay.View
{
    public class StatusBar : MonoBehaviour
    {
        [SerializeField]
        private RectTransform rectHealthBar;
        [SerializeField]
        private Transform trans;
        [SerializeField]
        private Vector2 fullSizeBar = Vector2.zero;
        protected Tweener healBarTweener;
        private float tweenDuration = 0.2f;
        private float elapsed;
        [SerializeField]
        private float existTime = 5;
        private CharacterComponenManager target;
        public System.Action onRelease = () => { };

        public virtual void GetTargetCharacter(CharacterComponenManager target)
        {
            // Start from a full bar and a fresh timer, since a reused bar may still hold the last
            // target's width and elapsed time.
            rectHealthBar.sizeDelta = fullSizeBar;
            elapsed = 0;
            this.target = target;
            target.StatManager.AddRunOutOfHealthListener(OnTargetOutOfHealth);
            FollowTarget();
            //  show bar
            SetActive(true);
        }

        public virtual void UpdatePlayerHealthView(float currentHealth, float maxHealth)
        {
            // Any health change restarts the hide timer, so the bar stays up existTime seconds
            // after the latest change.
            elapsed = 0;

            // Calculate the percent of health remaining compared to the maximum.
            float percent = currentHealth / maxHealth;

            DoFillHealth(percent);
        }

        private void DoFillHealth(float toValue)
        {
            // Kill health bar tween if it is active.
            if (healBarTweener != null)
                healBarTweener.Kill();

            // Calculate health bar size and fill amount.
            healBarTweener = rectHealthBar.DOSizeDelta(new Vector2(fullSizeBar.x * toValue, fullSizeBar.y), tweenDuration);
        }

        protected virtual void Update()
        {
            FollowTarget();
            elapsed += Time.deltaTime;
            // Deactivating stops Update, so the timer only runs while the bar is shown.
            if (elapsed > existTime)
            {
                ReleaseTarget();
                SetActive(false);
            }
        }

        protected virtual void FollowTarget()
        {
            trans.position = target.CharacterBody.HeadPosition;
        }

        protected void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        protected virtual void OnTargetOutOfHealth()
        {
            DoFillHealth(0);
            // This leaves existTime minus 4.5 seconds before hiding, which is 0.5 s with the
            // default 5.
            elapsed = 4.5f;
        }

        protected virtual void ReleaseTarget()
        {
            target.StatManager.RemoveRunOutOfHealthListener(OnTargetOutOfHealth);
            if (onRelease != null)
            {
                onRelease.Invoke();
            }
            // Cleared so the callback fires once per release; it must be reassigned before the
            // next use.
            onRelease = null;
        }
    }
}
