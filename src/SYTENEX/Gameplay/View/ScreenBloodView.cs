/*
 * Flashes a blood overlay: DoBlood shows the image at full alpha at once, FadeOut holds it for
 * idleTime and then fades it to zero over fadeTime, and Disable hides the object and clears the
 * tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Gameplay.View
{
    public class ScreenBloodView : MonoBehaviour
    {
        [SerializeField] private Image imgBlood;
        [SerializeField] private float idleTime = 0.3f;
        [SerializeField] private float fadeTime = 0.5f;
        private Tweener tweener;

        private void Start()
        {
            gameObject.SetActive(false);
        }

        public void DoBlood()
        {
            gameObject.SetActive(true);
            if (tweener != null)
            {
                // Killing the running tween drops its OnComplete, so a repeated hit restarts the
                // flash from full alpha and does not hide the object early.
                tweener.Kill();
            }

            tweener = imgBlood.DOFade(1f, 0.0f).OnComplete(FadeOut);
        }

        private void FadeOut()
        {
            tweener = imgBlood.DOFade(0f, fadeTime).SetDelay(idleTime).OnComplete(Disable);
        }

        private void Disable()
        {
            gameObject.SetActive(false);
            tweener = null;
        }
    }
}
