// Stand-in for DOTween's DOTween class and its small supporting types (library not available here): tweens are kept in one list and advanced on Host.Ticking.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    public enum LoopType
    {
        /// <summary>
        /// DOTween also has an Incremental loop type, which this stub does not define.
        /// </summary>
        Restart,
        Yoyo
    }

    public enum LogBehaviour
    {
        /// <summary>
        /// Only ErrorsOnly is defined here, while DOTween also has Default and Verbose.
        /// </summary>
        ErrorsOnly
    }

    public enum RotateMode
    {
        /// <summary>
        /// Only Fast is defined here, while DOTween also has FastBeyond360, WorldAxisAdd and
        /// LocalAxisAdd.
        /// </summary>
        Fast
    }

    public interface IDOTweenInit
    {
    }

    public static class DOTween
    {
        private sealed class Settings : IDOTweenInit
        {
        }

        private static readonly List<Tween> tweens = new List<Tween>();
        private static readonly Settings settings = new Settings();
        private static int frame;
        private static bool ticking;

        static DOTween()
        {
            Host.Ticking += Tick;
            Host.Resetting += Clear;
        }

        // Recycling, safe mode and logging make no difference here: tweens are never recycled and a
        // tween whose target is destroyed is always killed.
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            return settings;
        }

        public static Sequence Sequence()
        {
            return Register(new Sequence(), null);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Float(null, getter, setter, endValue, duration, false);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Vector(null, getter, setter, endValue, duration, false);
        }

        internal static Tweener Float(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping)
        {
            DOSetter<float> set = snapping ? (x => setter((float)Math.Round(x))) : setter;
            return Register(new TweenerCore<float>(getter, set, endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b), target);
        }

        internal static Tweener Vector(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            DOSetter<Vector3> set = snapping ? (v => setter(new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)))) : setter;
            return Register(new TweenerCore<Vector3>(getter, set, endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b), target);
        }

        internal static Tweener Vector2D(object target, DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration, bool snapping)
        {
            DOSetter<Vector2> set = snapping ? (v => setter(new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)))) : setter;
            return Register(new TweenerCore<Vector2>(getter, set, endValue, duration, (a, b, f) => a + (b - a) * f, (a, b) => a + b), target);
        }

        // RotateMode.Fast: each axis turns the short way round.
        internal static Tweener Euler(Transform target, Vector3 endValue, float duration)
        {
            Func<Vector3, Vector3, float, Vector3> lerp = (a, b, f) => a + new Vector3(Shortest(a.x, b.x), Shortest(a.y, b.y), Shortest(a.z, b.z)) * f;
            return Register(new TweenerCore<Vector3>(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, lerp, (a, b) => a + b), target);
        }

        private static float Shortest(float from, float to)
        {
            float delta = (to - from) % 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta < -180f)
            {
                delta += 360f;
            }
            return delta;
        }

        // A new tween first advances on the frame after the one it was made in, so settings chained
        // after its creation are in place when it starts.
        private static T Register<T>(T tween, object target) where T : Tween
        {
            tween.target = target;
            tween.createdFrame = ticking ? frame : frame + 1;
            tweens.Add(tween);
            return tween;
        }

        internal static void Detach(Tween tween)
        {
            tweens.Remove(tween);
        }

        private static void Tick()
        {
            frame++;
            ticking = true;
            try
            {
                float deltaTime = Time.deltaTime;
                float unscaledDeltaTime = Time.unscaledDeltaTime;
                foreach (Tween tween in tweens.ToArray())
                {
                    if (!tween.active || tween.isPaused || tween.parent != null || tween.createdFrame >= frame)
                    {
                        continue;
                    }
                    if (tween.target is UnityEngine.Object unityObject && unityObject == null)
                    {
                        tween.Remove();
                        continue;
                    }
                    try
                    {
                        tween.Update(tween.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
                    }
                    catch (Exception e)
                    {
                        // As in DOTween's safe mode: the error is logged and the tween is killed.
                        Debug.LogError(e.ToString());
                        tween.Remove();
                    }
                }
            }
            finally
            {
                ticking = false;
                tweens.RemoveAll(t => !t.active || t.parent != null);
            }
        }

        private static void Clear()
        {
            tweens.Clear();
        }
    }
}
