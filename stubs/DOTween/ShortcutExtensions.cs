// Stand-in for DOTween's ShortcutExtensions (library not available here): tweens of Transform, CanvasGroup and AudioSource values.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return DOTween.Float(target, () => target.volume, x => target.volume = x, Mathf.Clamp(endValue, 0f, 1f), duration, false);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Float(target, () => target.alpha, x => target.alpha = x, endValue, duration, false);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Vector(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, () => target.position.x, x =>
            {
                Vector3 p = target.position;
                p.x = x;
                target.position = p;
            }, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, () => target.position.y, y =>
            {
                Vector3 p = target.position;
                p.y = y;
                target.position = p;
            }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration, snapping);
        }

        // Euler angles in degrees.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Euler(target, endValue, duration, mode);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Vector(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, false);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.Float(target, () => target.localScale.y, y =>
            {
                Vector3 s = target.localScale;
                s.y = y;
                target.localScale = s;
            }, endValue, duration, false);
        }
    }
}
