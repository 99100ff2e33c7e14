// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (library not available here): settings chained on a tween, sequence building, Kill and Duration.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started)
            {
                t.delay = delay;
            }
            return t;
        }

        // -1 loops forever; 0 plays once, as 1 does.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (!t.started)
            {
                t.loops = loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        // True: advance on unscaled time, so Time.timeScale does not slow the tween.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        // The end value is taken as an offset from the value the tween starts from.
        public static T SetRelative<T>(this T t) where T : Tween
        {
            if (!t.started)
            {
                t.isRelative = true;
            }
            return t;
        }

        // Adds the tween at the end of the sequence.
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(t, s.LoopDuration);
            return s;
        }

        // Adds the tween at the start of the one added just before it.
        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Add(t, s.LastStart);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(t, atPosition);
            return s;
        }
    }

    public static class TweenExtensions
    {
        // Kill(false) stops the tween where it is; Kill(true) first moves it to its end and fires
        // OnComplete (not for an infinitely looping tween). OnKill fires in both cases. A tween
        // inside a sequence is controlled by the sequence and is not killed alone.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.parent != null)
            {
                return;
            }
            if (complete && t.loops >= 0)
            {
                t.Goto(t.EndTime);
                if (t.active)
                {
                    t.Finish();
                }
                return;
            }
            t.Remove();
        }

        // Delay excluded; infinite for a tween that loops forever.
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (!includeLoops)
            {
                return t.LoopDuration;
            }
            return t.loops < 0 ? float.PositiveInfinity : t.LoopDuration * t.loops;
        }
    }
}
