// Stand-in for UnityEngine's legacy Animation, AnimationState and TrackedReference (engine not available here): named states with clip lengths, played once and advanced with the frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> states = new List<AnimationState>();

        // Null when no state has this name.
        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState state in states)
                {
                    if (state.name == name)
                    {
                        return state;
                    }
                }
                return null;
            }
        }

        // Adds (or replaces) the state newName playing clip; its length is the clip's length.
        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState existing = this[newName];
            if (existing != null)
            {
                states.Remove(existing);
            }
            states.Add(new AnimationState(newName, clip));
        }

        // Stops (and rewinds) the other states of the same layer; a state already playing is not
        // rewound.
        public bool Play(string animation)
        {
            AnimationState target = this[animation];
            if (target == null)
            {
                return false;
            }
            foreach (AnimationState state in states)
            {
                if (state != target && state.layer == target.layer && state.enabled)
                {
                    state.enabled = false;
                    state.time = 0f;
                }
            }
            target.enabled = true;
            return true;
        }

        public bool IsPlaying(string name)
        {
            AnimationState state = this[name];
            return state != null && state.enabled;
        }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }

        // A playing state ends (stops and rewinds) once its time passes its length.
        private void Update()
        {
            foreach (AnimationState state in states.ToArray())
            {
                if (!state.enabled || state.speed == 0f)
                {
                    continue;
                }
                state.time += Time.deltaTime * state.speed;
                if (state.time >= state.length || state.time < 0f)
                {
                    state.enabled = false;
                    state.time = 0f;
                }
            }
        }
    }

    public class TrackedReference
    {
    }

    public class AnimationState : TrackedReference
    {
        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
        }

        public string name { get; }

        public AnimationClip clip { get; }

        // True while playing.
        public bool enabled { get; set; }

        public float time { get; set; }

        public float speed { get; set; } = 1f;

        public int layer { get; set; }

        public float length
        {
            get { return clip != null ? clip.length : 0f; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        // Blending is not simulated: the mixing transform changes nothing here.
        public void AddMixingTransform(Transform mix, bool recursive = true)
        {
        }
    }
}
