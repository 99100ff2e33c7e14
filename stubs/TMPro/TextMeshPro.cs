// Stand-in for TextMesh Pro's TMP_FontAsset, TMP_Text and TextMeshPro (library not available here): the text and font are held, not drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected TMP_FontAsset m_fontAsset;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public TMP_FontAsset font
        {
            get { return m_fontAsset; }
            set { m_fontAsset = value; }
        }

        // Nothing is rendered, so there is no mesh to rebuild with the new font.
        public void UpdateFontAsset()
        {
        }
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
