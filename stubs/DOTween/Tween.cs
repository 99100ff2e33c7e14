// Stand-in for DOTween's Tween, Tweener and Sequence (library not available here): linear easing, delay, Restart/Yoyo loops, relative end values and sequences on one timeline.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool isRelative;
        internal bool isIndependentUpdate;
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;
        internal TweenCallback onKill;
        internal bool active = true;
        internal bool isPaused;
        internal int createdFrame;
        internal Sequence parent;
        internal float sequencePosition;

        // Time since the tween began, its delay included.
        internal float position;
        internal bool started;
        internal bool complete;

        // Length of one loop, delay excluded.
        internal abstract float LoopDuration { get; }

        // Takes the start value (and the end value of a relative tween) when the delay has passed.
        internal abstract void Startup();

        // Applies the value at the given time inside one loop.
        internal abstract void Apply(float loopTime);

        // Inside a sequence an infinitely looping tween plays once.
        internal int LoopCount
        {
            get { return loops < 0 && parent != null ? 1 : loops; }
        }

        internal float EndTime
        {
            get { return LoopCount < 0 ? float.PositiveInfinity : delay + LoopDuration * LoopCount; }
        }

        // Moves to the given time, applies the value there and tells whether the end is reached.
        internal bool Goto(float time)
        {
            position = time;
            if (time < delay)
            {
                if (started)
                {
                    Apply(0f);
                }
                return false;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            float duration = LoopDuration;
            int count = LoopCount;
            float elapsed = time - delay;
            int loop = 0;
            float local = duration;
            bool end = count >= 0;
            if (duration > 0f)
            {
                loop = (int)Math.Floor(elapsed / duration);
                local = elapsed - loop * duration;
                end = count >= 0 && loop >= count;
                if (end)
                {
                    loop = count - 1;
                    local = duration;
                }
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                local = duration - local;
            }
            Apply(local);
            return end;
        }

        internal void Update(float deltaTime)
        {
            bool end = Goto(position + deltaTime);
            if (!active)
            {
                return;
            }
            if (position >= delay && onUpdate != null)
            {
                onUpdate();
            }
            if (end && active)
            {
                Finish();
            }
        }

        internal void Finish()
        {
            complete = true;
            if (onComplete != null)
            {
                onComplete();
            }
            Remove();
        }

        internal void Remove()
        {
            if (!active)
            {
                return;
            }
            active = false;
            if (onKill != null)
            {
                onKill();
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class TweenerCore<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly T endValue;
        private readonly float duration;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, T> add;
        private T from;
        private T to;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
        }

        internal override float LoopDuration
        {
            get { return Math.Max(duration, 0f); }
        }

        internal override void Startup()
        {
            from = getter();
            to = isRelative ? add(from, endValue) : endValue;
        }

        internal override void Apply(float loopTime)
        {
            // The value always moves in a straight line from the start value to the end value,
            // whereas DOTween eases with OutQuad unless another ease is set.
            setter(duration <= 0f || loopTime >= duration ? to : lerp(from, to, loopTime / duration));
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<Tween> children = new List<Tween>();
        private float lastStart;

        internal override float LoopDuration
        {
            get
            {
                float duration = 0f;
                foreach (Tween child in children)
                {
                    duration = Math.Max(duration, child.sequencePosition + child.EndTime);
                }
                return duration;
            }
        }

        internal void Add(Tween tween, float at)
        {
            if (tween == null || !tween.active || tween.parent != null || tween == this)
            {
                return;
            }
            DOTween.Detach(tween);
            tween.parent = this;
            tween.sequencePosition = at;
            lastStart = at;
            children.Add(tween);
        }

        internal float LastStart
        {
            get { return lastStart; }
        }

        internal override void Startup()
        {
        }

        // A child is moved while the playhead is inside it, and once more when the playhead leaves
        // it, so it ends exactly on its end (or start) value.
        internal override void Apply(float loopTime)
        {
            foreach (Tween child in children.ToArray())
            {
                float time = loopTime - child.sequencePosition;
                float end = child.EndTime;
                if (time > end)
                {
                    if (child.complete)
                    {
                        continue;
                    }
                    time = end;
                }
                else if (time < 0f)
                {
                    if (!child.started || child.position <= 0f)
                    {
                        continue;
                    }
                    time = 0f;
                }
                bool done = child.Goto(time);
                if (time >= child.delay && child.onUpdate != null)
                {
                    child.onUpdate();
                }
                if (done && !child.complete)
                {
                    child.complete = true;
                    if (child.onComplete != null)
                    {
                        child.onComplete();
                    }
                }
                else if (!done)
                {
                    child.complete = false;
                }
            }
        }
    }
}
