// Stand-in for UnityEngine's AnimationCurve and Keyframe (engine not available here): linear interpolation over the keys.
namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
    }

    [System.Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        // 0 without keys; clamped to the first and last key outside their times.
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1];
                    Keyframe b = keys[i];
                    float span = b.time - a.time;
                    return span > 0f ? a.value + (b.value - a.value) * (time - a.time) / span : b.value;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
