/*
 * Fades a full-screen loading cover in and out with DOTween on its CanvasGroup. Showing stops the
 * scene music and fades in; once fully covered, a coroutine waits fakeTime, runs the caller's
 * action and, unless told not to, waits 0.1 s more, fades out and deactivates. Hiding fades from
 * full alpha to zero, then runs the action and deactivates.
 */
using System;
using System.Collections;
using DG.Tweening;

using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace UI.ScreenCover
{
    public class LoadingCover : MonoBehaviour
    {
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private Image imageLoading;
        [SerializeField] private Text textTip;

        /// <summary>
        /// Duration in seconds of each fade in and fade out.
        /// </summary>
        private float fadeDuration = 0.1f;

        public void ShowLoadingImage(bool isEnable, Action action, float fakeTime = 0f, bool isAutoFadeOutAfterTrigger = true)
        {
            if (isEnable)
            {
                canvasGroup.alpha = 0;
                gameObject.SetActive(true);
                SoundManager.Instance.StopSceneMusic();

                // Starting the coroutine on completion makes the action run only after the screen
                // is fully covered.
                canvasGroup.DOFade(1f, fadeDuration).OnComplete(() =>
               {
                   StartCoroutine(DoLoadingFadeEffect(action, fakeTime, isAutoFadeOutAfterTrigger));
               });
            }
            else
            {
                canvasGroup.alpha = 1f;
                gameObject.SetActive(true);
                canvasGroup.DOFade(0f, fadeDuration).OnComplete(() =>
                {
                    action?.Invoke();
                    gameObject.SetActive(false);
                });

            }
        }

        private IEnumerator DoLoadingFadeEffect(Action action, float fakeTime = 0f, bool isAutoFadeOutAfterTrigger = true)
        {
            gameObject.SetActive(true);
            // A negative fakeTime skips the wait; zero still yields once before the action runs.
            if (fakeTime >= 0)
            {
                yield return new WaitForSeconds(fakeTime);
            }

            action?.Invoke();

            // With auto fade-out off, the cover stays at full alpha until ShowLoadingImage is
            // called with false.
            if (!isAutoFadeOutAfterTrigger)
            {
                yield break;
            }

            yield return new WaitForSeconds(0.1f);

            canvasGroup.DOFade(0f, fadeDuration).OnComplete(() =>
           {
               gameObject.SetActive(false);
           });
        }

        public void SetLoadingContentType(LoadingContentType type)
        {
            var content = ScriptableObjectData.LoadingContentConfig.GetLoadingContent(type);

            // The previous sprite is unloaded before a new one is loaded from the content's
            // texture path.
            if (imageLoading.sprite != null)
            {
                Resources.UnloadAsset(imageLoading.sprite);
            }

            var sprite = Resources.Load<Sprite>(content.texturePath);

            // When the path yields no sprite the image keeps its current reference; the tip text
            // is set either way.
            if (sprite != null)
            {
                imageLoading.sprite = sprite;
            }

            textTip.text = content.tipContent;
        }


    }
}
