/*
 * A skill button view that shows an icon and, on each DoCooldown call, a radial fill shrinking
 * from full to empty plus a countdown label. The fill is a DOTween tween whose completion hides
 * both the image and the label, and the label is driven by an MEC coroutine. A new DoCooldown
 * kills the running tween and coroutine first, so only the latest cooldown is shown.
 */
using DG.Tweening;
using MEC;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Gameplay.View
{
    public class ControlButton : MonoBehaviour
    {
        [SerializeField] private Image imgCooldown;
        [SerializeField] private Text txtCooldown;
        [SerializeField] private Image skillIcon;
        private Tweener cooldownTweener;
        private CoroutineHandle txtCoroutineHandle ;
        private readonly WaitForSeconds waitForTick = new WaitForSeconds(0.1f);


        public void SetIcon(Sprite icon)
        {
            if (skillIcon != null)
            {
                skillIcon.sprite = icon;
            }
            else
            {
                throw new System.ArgumentNullException("No Image Component");
            }
        }
        
        public void DoCooldown(float time)
        {
            DoImgCooldown(time);
            DoTxtCooldown(time);
        }

        void DoImgCooldown(float time)
        {
            cooldownTweener?.Kill();
            imgCooldown.fillAmount = 1;
            imgCooldown.gameObject.SetActive(true);
            cooldownTweener = imgCooldown.DOFillAmount(0,time).OnComplete(CompleteTweenCooldown);
        }

        void DoTxtCooldown(float time)
        {
            txtCooldown.gameObject.SetActive(true);
            Timing.KillCoroutines(txtCoroutineHandle);
            txtCoroutineHandle = Timing.RunCoroutine(DoCoroutineTxtCooldown(time));
        }

        /// <summary>
        /// Shows the remaining time with one decimal and steps down by 0.1 s. A 1.5 s cooldown
        /// shows 1.5, 1.4 and so on, and the label is hidden once the time is no longer positive.
        /// </summary>
        System.Collections.Generic.IEnumerator<float> DoCoroutineTxtCooldown(float time)
        {
            while (time > 0 )
            {
                txtCooldown.text = time.ToString("N1");
                yield return Timing.WaitForSeconds(0.1f);
                time -= .1f;
            }
            txtCooldown.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// Called when the fill tween completes; it also hides the label, even if the text
        /// coroutine has not reached zero.
        /// </summary>
        public void CompleteTweenCooldown()
        {
            imgCooldown.gameObject.SetActive(false);
            cooldownTweener = null;
            txtCooldown.gameObject.SetActive(false);
        }
    }
}
