// Stand-in for UnityEngine's Material (engine not available here): no shader; it holds its colour and texture offset.
namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] private Color m_Color = new Color(1f, 1f, 1f, 1f);
        [SerializeField] private Vector2 m_MainTextureOffset;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            m_Color = source.m_Color;
            m_MainTextureOffset = source.m_MainTextureOffset;
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public Vector2 mainTextureOffset
        {
            get { return m_MainTextureOffset; }
            set { m_MainTextureOffset = value; }
        }
    }
}
