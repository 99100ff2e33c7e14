// Stand-in for UnityEngine's Cloth (engine not available here): no simulation; it holds its accelerations.
namespace UnityEngine
{
    public class Cloth : Component
    {
        [SerializeField] private Vector3 m_ExternalAcceleration;
        [SerializeField] private Vector3 m_RandomAcceleration;

        public Vector3 externalAcceleration
        {
            get { return m_ExternalAcceleration; }
            set { m_ExternalAcceleration = value; }
        }

        public Vector3 randomAcceleration
        {
            get { return m_RandomAcceleration; }
            set { m_RandomAcceleration = value; }
        }
    }
}
