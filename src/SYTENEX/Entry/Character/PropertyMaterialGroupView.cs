/*
 * Shows a row of material slots, each as owned/needed for one asset. ShowMaterialNeed walks the
 * list, reads the owned count per asset and fills slot i through ShowMaterial. ShowMaterial reuses
 * a slot from assetSlots or appends a new one. Slots left over from a longer earlier list are
 * hidden. SetPosition places the row and shifts its content through the left padding.
 */
namespace SYTENEX.Entry.Character {
    using System.Collections.Generic;
    using SYTENEX.Data;
    using SYTENEX.UI;
    using UnityEngine;
    using UnityEngine.UI;

    public class PropertyMaterialGroupView : MonoBehaviour {
        [SerializeField]
        private RectTransform rectTrans;
        [SerializeField]
        private HorizontalLayoutGroup horizontalLayout;

        /// <summary>
        /// Used as the layout's left padding, negated when SetPosition is asked for the left side:
        /// 370 or -370 by default.
        /// </summary>
        [SerializeField]
        private int padding = 370;

        private List<AssetSlotView> assetSlots = new List<AssetSlotView>();

        public void SetPosition(Vector2 anchoredPosition, bool isLeft) {
            rectTrans.anchoredPosition = anchoredPosition;
            horizontalLayout.padding.left = isLeft ? -padding : padding;
            // Toggling the layout group off and on makes it rebuild with the new padding.
            horizontalLayout.enabled = false;
            horizontalLayout.enabled = true;
        }

        public void ShowMaterial(AssetStruct assetStruct, string fixedContent, int slotIndex) {
            AssetSlotView item = GetAssetSlotIndex(slotIndex);
            item.ShowAssetIcon(assetStruct.AssetType, assetStruct.AssetId, assetStruct.Value, fixedContent, false);
            item.Init(rectTrans, false);
        }

        /// <summary>
        /// Shows each needed asset as "owned/needed" with the owned count in red when short. For
        /// example, 3 of 5 gives a red 3 and "/5". Slots past the list are hidden.
        /// </summary>
        public void ShowMaterialNeed(List<AssetStruct> materialNeed) {
            SetActive(true);
            for (int i = 0; i < materialNeed.Count; i++) {
                int materialOwned = DataManager.Instance.PlayerResourceManager.GetAsset(materialNeed[i].AssetType, materialNeed[i].AssetId);
                var textColor = materialOwned >= materialNeed[i].Value ? "white" : "red";
                ShowMaterial(materialNeed[i], string.Format("<color={2}>{0}</color>/{1}", materialOwned, materialNeed[i].Value, textColor), i);
            }
            // With an empty list, every slot is hidden while the group itself stays shown.
            for (int i = materialNeed.Count; i < assetSlots.Count; i++) {
                assetSlots[i].SetActive(false);
            }
        }

        private AssetSlotView GetAssetSlotIndex(int index) {
            // An index past the end appends a new slot at position Count rather than at the index
            // asked for. Callers must therefore ask for indices in order, as ShowMaterialNeed
            // does: with 3 slots and 5 needs, i = 3 and i = 4 each append one.
            if (index >= 0 && index < assetSlots.Count) {
                return assetSlots[index];
            }

            return GetMoreAssetSlotView();
        }

        private AssetSlotView GetMoreAssetSlotView() {
            GameObject item = ScriptableObjectData.DontDestroyObjectItem.GetAssetSlotItem();
            AssetSlotView assetSlotView = item.GetComponent<AssetSlotView>();
            assetSlots.Add(assetSlotView);

            return assetSlotView;
        }

        public void SetActive(bool isActive) {
            this.gameObject.SetActive(isActive);
        }
    }
}
