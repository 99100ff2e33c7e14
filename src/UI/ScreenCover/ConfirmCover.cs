/*
 * Shows a two-choice confirmation with a title and text, then runs the stored accept or decline
 * callback once the player chooses; a back press counts as decline.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI.ScreenCover
{
    public class ConfirmCover : MonoBehaviour
    {
        [SerializeField]
        private Text txtTittle;
        [SerializeField]
        private Text txtContent;

        Action acceptAction = () => { };
        Action declineAction = () => { };

        public void ShowConfirm(string tittle, string content, Action onAccept, Action onDecline)
        {
            // Null callbacks are allowed; the handlers skip them.
            acceptAction = onAccept;
            declineAction = onDecline;

            txtTittle.text = tittle;
            txtContent.text = content;

            SetActive(true);
            ApplicationHandler.AddBackPressListenner(OnDecline, gameObject);
        }

        #region UI EVENTS
        public void OnAccept()
        {
            // Hidden before the callback runs, so a callback that opens another confirm is not
            // hidden afterwards.
            SetActive(false);
            if (acceptAction != null) acceptAction();
        }

        public void OnDecline()
        {
            SetActive(false);

            if (declineAction != null) declineAction();
        }
        #endregion

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    }
}
