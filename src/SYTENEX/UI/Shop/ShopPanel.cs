/*
 * Switches the shop between gold and gem tabs: both tab buttons route through OpenShopTab, which
 * sets which content is shown, toggles the remove-ads button and moves one shared highlight onto
 * the active tab button.
 */
using UnityEngine;

namespace SYTENEX.UI.Shop
{
	public class ShopPanel : MonoBehaviour
	{
        [SerializeField]
        private RectTransform hightLight;
        [SerializeField]
        private RectTransform btnGemTab;
        [SerializeField]
        private RectTransform btnGoldTab;

        [SerializeField]
        private GameObject gemTab;
        [SerializeField]
        private GameObject goldTab;

        [SerializeField]
        private GameObject btnRemoveAds;
		
		public void OpenShopTab(int assetId, AssetType type = AssetType.Asset)
		{
			// Only id 1 means gold; any other id, such as 2, shows gems and remove-ads.
			bool isGoldTab = assetId == 1;
			goldTab.SetActive(isGoldTab);
			gemTab.SetActive(!isGoldTab);

			btnRemoveAds.SetActive(!isGoldTab);
			
			var newTranform = isGoldTab ? btnGoldTab : btnGemTab;
			hightLight.SetParent(newTranform);
			hightLight.localPosition = Vector3.zero;
			hightLight.localScale = Vector3.one;
			// First sibling makes it render behind the button's own graphics.
			hightLight.SetAsFirstSibling();
		}

        public void OnBtnGoldClicked()
        {
	        OpenShopTab(1);
        }

        public void OnBtnGemClicked()
        {
	        OpenShopTab(2);
        }
		
		public void SetActive(bool isActive)
		{
			gameObject.SetActive(isActive);
		}

		public void OnClickBtnRemoveAds()
		{
			ScreenCover.ShowNotify("Remove Ads", "Any purchase for Gems will remove interstitial ads.", null);
		}
	}
}
