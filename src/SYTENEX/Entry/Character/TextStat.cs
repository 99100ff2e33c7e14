using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Entry.Character
{
    /// <summary>
    /// One row of the stats list: a stat's name and its value.
    /// </summary>
    public class TextStat : MonoBehaviour
    {
        [SerializeField] private RectTransform rectTrans;
        [SerializeField] private Text txtStatName;
        [SerializeField] private Text txtStatValue;

        public void Init(RectTransform parent)
        {
            rectTrans.SetParent(parent);
            // SetParent keeps world scale by default, so the local scale is reset to one.
            rectTrans.localScale = Vector3.one;
        }

        public void ShowStat(string statName, string statValue)
        {
            txtStatName.text = statName;
            txtStatValue.text = statValue;
        }
    }
}
