// Stand-in for spine-csharp's AnimationState and TrackEntry (runtime not available here): records what each track plays and advances its time; fires Complete and the keyed events.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        private readonly AnimationStateData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(AnimationStateData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }
            this.data = data;
        }

        // An animation missing from the data plays with a duration of 0: a non-looping one
        // completes on the next update.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.SkeletonData.FindAnimation(animationName) ?? new Animation(animationName, 0f);
            TrackEntry entry = new TrackEntry(trackIndex, animation, loop);
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            tracks[trackIndex] = entry;
            return entry;
        }

        // Null when the track plays nothing.
        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }

        // Called by the skeleton component each frame with its scaled delta time.
        public void Update(float delta)
        {
            foreach (TrackEntry entry in tracks.ToArray())
            {
                if (entry != null && GetCurrent(entry.trackIndex) == entry)
                {
                    entry.Advance(delta);
                }
            }
        }
    }

    public class TrackEntry
    {
        internal readonly int trackIndex;
        private bool advanced;
        private bool completed;

        // Public here: the scripts read it, as they could in the real runtime compiled into their assembly.
        public float trackTime;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            this.trackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        // A non-looping entry fires Complete once when its time reaches the animation's duration
        // (and stays on the track); a looping one each time it wraps.
        public event AnimationState.TrackEntryDelegate Complete;

        public event AnimationState.TrackEntryEventDelegate Event;

        public Animation Animation { get; }

        public bool Loop { get; set; }

        // Seconds since the entry was set; keeps growing after a non-looping animation ends.
        public float TrackTime
        {
            get { return trackTime; }
        }

        internal void Advance(float delta)
        {
            float last = advanced ? trackTime : -1f;
            float lastTime = trackTime;
            advanced = true;
            trackTime += delta;
            float duration = Animation.Duration;
            FireEvents(last, trackTime, duration);
            bool complete;
            if (Loop)
            {
                complete = duration <= 0f || Math.Floor(trackTime / duration) > Math.Floor(lastTime / duration);
            }
            else
            {
                complete = !completed && trackTime >= duration;
                completed |= complete;
            }
            if (complete && Complete != null)
            {
                Complete(this);
            }
        }

        // Fires the keyed events whose time lies in (from, to], in animation time.
        private void FireEvents(float from, float to, float duration)
        {
            if (Animation.Events.Count == 0)
            {
                return;
            }
            if (Loop && duration > 0f)
            {
                for (int k = (int)Math.Floor(Math.Max(from, 0f) / duration); k * duration <= to; k++)
                {
                    foreach (Spine.Event e in Animation.Events.ToArray())
                    {
                        float time = k * duration + e.Time;
                        if (time > from && time <= to && Event != null)
                        {
                            Event(this, e);
                        }
                    }
                }
                return;
            }
            foreach (Spine.Event e in Animation.Events.ToArray())
            {
                if (e.Time > from && e.Time <= Math.Min(to, duration) && Event != null)
                {
                    Event(this, e);
                }
            }
        }
    }
}
