// Stand-in for UnityEngine's Animator (engine not available here): no controller asset, so parameters are not kept; it plays states by hash and advances their time with the frame loop.
using System.Collections.Generic;
using System.Text;
using UnityEngine.Experimental.Director;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Length in seconds of each state, by state hash; filled by the host or a test. A state
        // missing here has length 0, so it ends at once (normalizedTime >= 1).
        public Dictionary<int, float> stateLengths = new Dictionary<int, float>();

        // The controller's state machine behaviours: every one gets OnStateEnter/OnStateExit when
        // the state changes, OnStateUpdate each frame, OnStateMachineEnter at the first state.
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        private static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        private readonly Dictionary<int, AnimationClip> clips = new Dictionary<int, AnimationClip>();
        private bool hasState;
        private int stateHash;
        private float stateTime;

        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            // CRC-32 of the UTF-8 name: stable across runs.
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? string.Empty))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            int hash = unchecked((int)~crc);
            lock (names)
            {
                names[hash] = name;
            }
            return hash;
        }

        // A trigger's name is taken as the state it leads to (there is no controller): the state
        // plays from its start and the trigger is consumed.
        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            PlayState(id, 0f);
        }

        // Without a controller no transition reads the parameters, so they are not kept.
        public void ResetTrigger(int id)
        {
        }

        public void SetBool(int id, bool value)
        {
        }

        public void SetInteger(int id, int value)
        {
        }

        // Without a normalizedTime the current state keeps its time and another state starts at 0.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (hasState && stateHash == stateNameHash)
                {
                    return;
                }
                normalizedTime = 0f;
            }
            PlayState(stateNameHash, normalizedTime);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return hasState ? new AnimatorStateInfo(stateHash, NormalizedTime()) : default(AnimatorStateInfo);
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            if (!hasState)
            {
                return new AnimatorClipInfo[0];
            }
            AnimationClip clip;
            if (!clips.TryGetValue(stateHash, out clip))
            {
                clip = new AnimationClip();
                string name;
                lock (names)
                {
                    clip.name = names.TryGetValue(stateHash, out name) ? name : stateHash.ToString();
                }
                clips[stateHash] = clip;
            }
            clip.length = Length(stateHash);
            return new[] { new AnimatorClipInfo(clip) };
        }

        // States change at once: there are no transitions.
        public bool IsInTransition(int layerIndex)
        {
            return false;
        }

        private float Length(int hash)
        {
            float length;
            return stateLengths.TryGetValue(hash, out length) ? length : 0f;
        }

        private float NormalizedTime()
        {
            float length = Length(stateHash);
            return length > 0f ? stateTime / length : 1f;
        }

        private void PlayState(int hash, float normalizedTime)
        {
            bool first = !hasState;
            if (hasState)
            {
                AnimatorStateInfo exited = GetCurrentAnimatorStateInfo(0);
                foreach (StateMachineBehaviour behaviour in behaviours.ToArray())
                {
                    behaviour.OnStateExit(this, exited, 0);
                }
            }
            hasState = true;
            stateHash = hash;
            stateTime = normalizedTime * Length(hash);
            if (first)
            {
                foreach (StateMachineBehaviour behaviour in behaviours.ToArray())
                {
                    behaviour.OnStateMachineEnter(this, 0, default(AnimatorControllerPlayable));
                }
            }
            AnimatorStateInfo entered = GetCurrentAnimatorStateInfo(0);
            foreach (StateMachineBehaviour behaviour in behaviours.ToArray())
            {
                behaviour.OnStateEnter(this, entered, 0);
            }
        }

        private void Update()
        {
            if (!hasState)
            {
                return;
            }
            stateTime += Time.deltaTime * speed;
            AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
            foreach (StateMachineBehaviour behaviour in behaviours.ToArray())
            {
                behaviour.OnStateUpdate(this, info, 0);
            }
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly int hash;
        private readonly float normalized;

        internal AnimatorStateInfo(int shortNameHash, float normalizedTime)
        {
            hash = shortNameHash;
            normalized = normalizedTime;
        }

        public int shortNameHash
        {
            get { return hash; }
        }

        public float normalizedTime
        {
            get { return normalized; }
        }
    }

    public struct AnimatorClipInfo
    {
        private readonly AnimationClip animationClip;

        internal AnimatorClipInfo(AnimationClip clip)
        {
            animationClip = clip;
        }

        public AnimationClip clip
        {
            get { return animationClip; }
        }
    }
}
