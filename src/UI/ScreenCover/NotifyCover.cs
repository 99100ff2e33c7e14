/*
 * Shows a one-button notice with a click sound and runs the stored okay callback when the button
 * or a back press dismisses it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI.ScreenCover
{
    public class NotifyCover : MonoBehaviour
    {
        [SerializeField]
        private Text txtTittle;
        [SerializeField]
        private Text txtContent;

        Action okayAction = () => { };

        public void ShowNotify(string tittle, string content, Action onOkay)
        {
            okayAction = onOkay;

            txtTittle.text = tittle;
            txtContent.text = content;

            SetActive(true);
            SoundManager.Instance.PlaySfxUI(SfxUI.Click);
            ApplicationHandler.AddBackPressListenner(OnOkay, gameObject);
        }

        #region UI EVENTS
        public void OnOkay()
        {
            // Hiding first lets the callback open a new notice without it being closed again; a
            // null callback is skipped.
            SetActive(false);
            if (okayAction != null) okayAction();
        }
        #endregion

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    }
}
