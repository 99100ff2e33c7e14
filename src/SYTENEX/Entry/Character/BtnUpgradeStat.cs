using System;
using SYTENEX.Data;
using SYTENEX.UI;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Entry.Character
{
    /// <summary>
    /// Upgrade button with its label and the main asset the upgrade costs. A click is reported to
    /// the listeners; the owner decides whether the upgrade happens.
    /// </summary>
    public class BtnUpgradeStat : MonoBehaviour
    {
        [SerializeField] private Text txtContent;
        [SerializeField] private AssetSlotView assetRequire;

        private Action onUpgrade = delegate { };

        public void AddOnUpgradeListener(Action listener)
        {
            onUpgrade += listener;
        }

        public void OnUpgradeClicked()
        {
            onUpgrade();
        }

        /// <summary>
        /// The label is aligned so it clears the cost icon, or centred when no cost is shown.
        /// </summary>
        public void SetBtnContent(string content, TextAnchor alignment)
        {
            txtContent.text = content;
            txtContent.alignment = alignment;
        }

        public void ShowUpgradeRequire(AssetStruct asset)
        {
            EnableAssetRequire(true);
            assetRequire.ShowAssetIcon(asset, false);
        }

        public void EnableAssetRequire(bool isEnable)
        {
            assetRequire.SetActive(isEnable);
        }
    }
}
