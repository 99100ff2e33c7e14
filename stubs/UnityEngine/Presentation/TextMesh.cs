// Stand-in for UnityEngine's TextMesh and TextAnchor (engine not available here): the text is held, not drawn.
namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        MiddleCenter,
        MiddleRight
    }

    public class TextMesh : Component
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }
}
