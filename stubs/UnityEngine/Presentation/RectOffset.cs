// Stand-in for UnityEngine's RectOffset (engine not available here): a held left edge value.
namespace UnityEngine
{
    [System.Serializable]
    public class RectOffset
    {
        [SerializeField] private int m_Left;

        public int left
        {
            get { return m_Left; }
            set { m_Left = value; }
        }
    }
}
