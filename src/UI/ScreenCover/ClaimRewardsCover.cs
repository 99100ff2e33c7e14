/*
 * Shows a panel of reward icons: ShowRewards takes one pooled slot view per asset, places it under
 * root, activates the panel and plays an effect and sound. OnClaim, also registered as the
 * back-press action while enabled, hides the panel and pushes every listed view back to the pool.
 */
using System.Collections.Generic;
using SYTENEX.Common.Pooling;
using SYTENEX.Data;
using UnityEngine;

namespace UI.ScreenCover
{
    public class ClaimRewardsCover : MonoBehaviour
    {
        [SerializeField] private RectTransform root;
        [SerializeField] private ParticleSystem fxClaim;
        private List<SYTENEX.UI.AssetSlotView> slotViews;

        private void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(OnClaim, gameObject);
        }

        public void ShowRewards(List<AssetStruct> assetStructs)
        {
            // Views from an earlier display not yet claimed stay in the list, so the claim
            // returns them to the pool too.
            if (slotViews == null) slotViews = new List<SYTENEX.UI.AssetSlotView>();

            for (int i = 0; i < assetStructs.Count; i++)
            {
                // Slots come from a shared don't-destroy source and go back through
                // PushDontDestroyObjectItem in OnClaim.
                var slot = GetSlotView();
                var slotView = slot.GetComponent<SYTENEX.UI.AssetSlotView>();
                slotViews.Add(slotView);

                slotView.ShowAssetIcon(assetStructs[i], false);
                slotView.Init(root, false);

            }
            gameObject.SetActive(true);
            fxClaim.Play();
            SoundManager.Instance.PlaySfxUI(SfxUI.Reward);
        }

        public void OnClaim()
        {
            gameObject.SetActive(false);

            for (int i = 0; i < slotViews.Count; i++)
            {
                ObjectPooler.Instance.PushDontDestroyObjectItem(slotViews[i].gameObject);
            }
            // Cleared so a later claim does not push these views to the pool a second time.
            slotViews.Clear();
        }

        private GameObject GetSlotView()
        {
            return ScriptableObjectData.DontDestroyObjectItem.GetAssetSlotItem();
        }
    }
}
