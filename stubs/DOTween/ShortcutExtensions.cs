// Stand-in for DOTween's ShortcutExtensions (library not available here): tweens of Transform, CanvasGroup and AudioSource values.
using DG.Tweening.Core;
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
            return Axis(target, () => target.position, p => target.position = p, 0, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position, p => target.position = p, 1, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition, p => target.localPosition = p, 0, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition, p => target.localPosition = p, 1, endValue, duration, snapping);
        }

        // Euler angles in degrees.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // The mode argument is ignored, so every call rotates as Fast does.
            return DOTween.Euler(target, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Vector(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, false);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localScale, s => target.localScale = s, 1, endValue, duration, false);
        }

        // A tween of one axis (0: x, 1: y) of a Transform vector; the other axes keep their values.
        private static Tweener Axis(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, int axis, float endValue, float duration, bool snapping)
        {
            return DOTween.Float(target, () => getter()[axis], value =>
            {
                Vector3 v = getter();
                v[axis] = value;
                setter(v);
            }, endValue, duration, snapping);
        }
    }
}
