/*
 * Shows a blocking wait cover whose message gains one, two, then three dots each second before
 * cycling back to none, and turns off back navigation while the cover is shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.ScreenCover
{
    public class ProcessCover : MonoBehaviour
    {
        [SerializeField] private Text messageText;
        const string DEFAULT_MESSAGE = "Please wait a second";
        const string Dynamic_Message = "DynamicMessage";
        private int dotCount;

        public void EnableProcessCover(bool isEnable)
        {
            gameObject.SetActive(isEnable);

            if (isEnable)
            {
                dotCount = 0;
                // DynamicMessage is called by name after one second and every second after; the
                // constant must match the method name.
                InvokeRepeating(Dynamic_Message, 1, 1);
            }
            else
            {
                CancelInvoke(Dynamic_Message);
            }

            // Back presses are allowed again only when the cover is turned off.
            ApplicationHandler.IsAllowBack = !isEnable;
        }

        private void DynamicMessage()
        {
            string dotString = string.Empty;
            switch (dotCount)
            {
                case 0:
                    break;
                case 1:
                    dotString = ".";
                    break;
                case 2:
                    dotString = "..";
                    break;
                case 3:
                    dotString = "...";
                    break;
            }

            messageText.text = DEFAULT_MESSAGE + dotString;
            // Pre-increment then modulo keeps dotCount in 0 to 3: from 3 it becomes 4 % 4 = 0.
            dotCount = ++dotCount % 4;
        }
    }
}
