// Stand-in for UnityEngine's Motion and AnimationClip (engine not available here): a named clip with a length a test can set.
namespace UnityEngine
{
    public class Motion : Object
    {
    }

    public class AnimationClip : Motion
    {
        [SerializeField] private float m_Length;

        // Settable here (read-only in Unity): there is no clip data to read it from.
        public float length
        {
            get { return m_Length; }
            set { m_Length = value; }
        }
    }
}
