// Stand-in for spine-unity's SkeletonDataAsset (runtime not available here): the skeleton data comes from a serialized list of animations (name, duration, keyed events) that Resources JSON or a test fills.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        [Serializable]
        public class AnimationInfo
        {
            public string name;
            public float duration;
            public List<EventInfo> events = new List<EventInfo>();
        }

        [Serializable]
        public class EventInfo
        {
            public string name;
            public float time;
        }

        public List<AnimationInfo> animations = new List<AnimationInfo>();

        private SkeletonData skeletonData;
        private AnimationStateData stateData;

        // Built from the list on the first call and kept.
        public SkeletonData GetSkeletonData(bool quiet)
        {
            // The quiet flag is ignored and the result is never null; spine-unity's asset instead
            // reads its skeleton JSON and atlas, and returns null when they are missing, logging
            // an error unless quiet is true.
            if (skeletonData == null)
            {
                skeletonData = new SkeletonData();
                Dictionary<string, EventData> eventData = new Dictionary<string, EventData>();
                foreach (AnimationInfo info in animations)
                {
                    Animation animation = new Animation(info.name, info.duration);
                    if (info.events != null)
                    {
                        foreach (EventInfo key in info.events)
                        {
                            if (!eventData.TryGetValue(key.name ?? "", out EventData data))
                            {
                                data = new EventData(key.name);
                                eventData[key.name ?? ""] = data;
                            }
                            animation.Events.Add(new Event(key.time, data));
                        }
                    }
                    skeletonData.Animations.Add(animation);
                }
            }
            return skeletonData;
        }

        public AnimationStateData GetAnimationStateData()
        {
            if (stateData == null)
            {
                stateData = new AnimationStateData(GetSkeletonData(false));
            }
            return stateData;
        }
    }
}
