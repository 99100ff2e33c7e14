/*
 * Shows a dart charge value: its integer part is the number of ready darts, shown as text, and its
 * fractional part is the reload progress, shown as an image fill.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Gameplay
{
    public class DartsChargerView : MonoBehaviour
    {
        [SerializeField] private Text txtDartCount;
        [SerializeField] private Image filledImage;
        private int lastFilled = -1;

        /// <summary>
        /// For 2.75 the text shows "2" and the image fills to 0.75. The text is rewritten only when
        /// the whole count changes, and lastFilled starts at -1 so that the first call always
        /// writes it.
        /// </summary>
        public void ShowDartsView(float volume)
        {
            int filled = (int) volume;
            float reload = volume % 1;

            if (lastFilled != filled)
            {
                txtDartCount.text = filled.ToString();
                lastFilled = filled;
            }

            filledImage.fillAmount = reload;
        }
    }
}
