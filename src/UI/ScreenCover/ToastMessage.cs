/*
 * Shows a toast message that fades in over 0.2 s, stays for showTime seconds, fades out over 0.5 s
 * and then hides itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI.ScreenCover
{
    public class ToastMessage : MonoBehaviour
    {
        [SerializeField] public Text textMessage;
        [SerializeField] private CanvasGroup groupMessage;

        public float showTime = 1.5f;

        private Tweener tween;

        public void ShowToast(string message)
        {
            // Killing without completing skips the old hide callback, so a new toast restarts
            // cleanly from alpha 0.
            if (tween != null)
            {
                tween.Kill(false);
            }

            gameObject.SetActive(true);
            textMessage.text = message;
            groupMessage.alpha = 0;
            tween = groupMessage.DOFade(1f, 0.2f).OnComplete(() =>
            {
                // The fade-out replaces the stored tween so a later toast can kill it.
                tween = groupMessage.DOFade(0, 0.5f).SetDelay(showTime).OnComplete(OnToastCompleted);
            });
        }

        private void OnToastCompleted()
        {
            tween = null;
            gameObject.SetActive(false);
        }
    }
}
