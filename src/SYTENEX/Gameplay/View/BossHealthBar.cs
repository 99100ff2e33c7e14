/*
 * A boss health bar that attaches to a character's stat manager, animates in, follows health on
 * each hit and animates out when health runs out. SetTarget registers the hit and out-of-health
 * listeners, fills the bar from empty to full, and slides it from hidePosY to showPosY, both after
 * a one-second delay. Each hit tweens the fill to the current health rate. Running out of health
 * slides the bar back down and deactivates the object. A single tweener field holds the current
 * fill tween; each update kills it before starting a new one.
 */
using DG.Tweening;
using SYTENEX.Combat;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Gameplay.View
{
    public class BossHealthBar : MonoBehaviour
    {
        [SerializeField] private Image progress;
        [SerializeField] private float showPosY = 110;
        [SerializeField] private float hidePosY = -110;
        private Tweener tweener;
        private IComponentManager componentManager;

        [SerializeField] private Text txtBossName;
        [SerializeField] private Image imgBossAvatar;



        public void SetTarget(IComponentManager character)
        {
            this.gameObject.SetActive(true);
            componentManager = character;
            componentManager.StatManager.AddOnHitListener(OnTargetBeHit);
            progress.fillAmount = 0;
            // The intro fill takes 0.5 s after a 1 s delay. A hit before it ends kills it and
            // replaces it with the health-rate tween.
            tweener = progress.DOFillAmount(1, 0.5f).SetDelay(1);
            
            RectTransform trans = GetComponent<RectTransform>();
            // x and z are captured once, so the slide tween changes only y.
            Vector3 pos = trans.anchoredPosition3D;
            DOTween.To(() => hidePosY, delegate (float y)
            {
                trans.anchoredPosition3D = new Vector3(pos.x, y, pos.z);
            }, showPosY, 1).SetDelay(1);
            componentManager.StatManager.AddRunOutOfHealthListener(OnTargetOutOfHealth);
        }


        public void UpdatePlayerHealthView(int currentHealth, int maxHealth)
        {
            // Cast before dividing to avoid integer division: 30 of 120 gives 0.25 instead of 0.
            float healthRate = (float) currentHealth / maxHealth;
            tweener?.Kill();
            tweener = progress.DOFillAmount(healthRate, 0.2f);
        }

        public void UpdatePlayerHealthView(float healthRate)
        {
            tweener?.Kill();
            tweener = progress.DOFillAmount(healthRate, 0.2f);
        }


        private void OnTargetBeHit(int priority)
        {
            UpdatePlayerHealthView(componentManager.StatManager.HealthRate);
        }

        private void OnTargetOutOfHealth()
        {
            RectTransform trans = GetComponent<RectTransform>();
            Vector3 pos = trans.anchoredPosition3D;
            // Waits 1 s, slides from showPosY to hidePosY over 1 s, then deactivates the bar.
            DOTween.To(() => showPosY, delegate (float y)
            {
                trans.anchoredPosition3D = new Vector3(pos.x, y, pos.z);
            }, hidePosY, 1).SetDelay(1).OnComplete(() => { gameObject.SetActive(false); });
        }

        public void SetBossInfo(string bossName, Sprite bossAva)
        {
            txtBossName.text = bossName;
            imgBossAvatar.sprite = bossAva;
        }
    }
}
