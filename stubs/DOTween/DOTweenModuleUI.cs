// Stand-in for DOTween's UI module, DOTweenModuleUI (library not available here): tweens of Image and RectTransform values.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Float(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, false);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.Float(target, () => target.fillAmount, x => target.fillAmount = x, Mathf.Clamp(endValue, 0f, 1f), duration, false);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Vector2D(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, snapping);
        }
    }
}
