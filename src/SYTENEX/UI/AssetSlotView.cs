/*
 * Shows one asset in a UI slot as an icon with a formatted amount, plus optional tick and
 * highlight markers. A caller places the slot with Init or SetParent, may adjust anchors, then
 * fills it through a ShowAssetIcon overload, which takes the sprite from the shared item database,
 * or through ShowFixContentOnly for plain text.
 */
using UnityEngine;
using UnityEngine.UI;
using GameEvent;
using SYTENEX.Data;

namespace SYTENEX.UI
{
    public class AssetSlotView : MonoBehaviour
    {
        [SerializeField] private Image assetIcon;
        [SerializeField] private Text assetValue;
        [SerializeField] private RectTransform rectTrans;

        [SerializeField] private GameObject tick;
        [SerializeField] private GameObject highlight;

        private bool isListenToAssetChanged = false;

        public void Init(RectTransform parent, bool isLocalPositionZero = false)
        {
            SetParent(parent);
            SetActive(true);

            // Only z is reset, so the slot lies in its new parent's plane while keeping its x and
            // y offset.
            rectTrans.anchoredPosition3D = new Vector3(rectTrans.anchoredPosition3D.x,
                                                        rectTrans.anchoredPosition3D.y,
                                                        0);

            if (isLocalPositionZero == true)
            {
                rectTrans.anchoredPosition3D = Vector3.zero;
            }
        }

        public void SetAnchorType(Vector2 anchorMin, Vector2 anchorMax)
        {
            rectTrans.anchorMin = anchorMin;
            rectTrans.anchorMax = anchorMax;
        }

        public void SetAnchorPosition(Vector3 pos)
        {
            rectTrans.anchoredPosition3D = pos;
        }


        public void ShowAssetIcon(AssetType assetType, int assetId, int value, string fixedContent = null, bool isEnableTick = false)
        {
            EnableAssetIcon(true);

            assetIcon.sprite = ScriptableObjectData.ItemDatabase.GetItemTemplate(assetType, assetId).ItemIcon;

            // A negative value clears the text; otherwise a non-empty fixedContent replaces the
            // number. For example, 12345 shows as 12,345 under a culture with comma grouping,
            // while -1 shows nothing.
            if (value >= 0)
            {
                assetValue.text = string.IsNullOrEmpty(fixedContent) ? value.ToString($"N0") : fixedContent;
            }
            else
            {
                assetValue.text = string.Empty;
            }

            EnableTick(isEnableTick);
        }

        public void ShowAssetIcon(AssetStruct assetStruct, bool isEnableTick = false)
        {
            EnableAssetIcon(true);

            assetIcon.sprite = ScriptableObjectData.ItemDatabase.GetItemTemplate(assetStruct).ItemIcon;
            // Unlike the other overload, the amount is always shown, with no negative or
            // fixed-text case.
            assetValue.text = assetStruct.Value.ToString($"N0");

            EnableTick(isEnableTick);
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        void OnDisable()
        {
            // Removal is tied to the flag, so a slot that never subscribed does not touch the
            // dispatcher.
            if (isListenToAssetChanged == true)
            {
                EventDispatcher.Instance.RemoveListener<AssetChangedEvent>(OnAssetChangedHandler);
            }
        }

        public void OnClickSlot()
        {

        }

        public void SetParent(RectTransform parent)
        {
            rectTrans.SetParent(parent);
            // SetParent keeps the world transform by default and adjusts localScale to match;
            // resetting it makes the slot take the new parent's scale.
            rectTrans.localScale = Vector3.one;
        }

        void OnAssetChangedHandler(AssetChangedEvent @event)
        {

        }

        public void EnableTick(bool isEnable)
        {
            // The tick and highlight objects are optional, and a null reference simply skips the
            // change.
            if (tick != null)
            {
                tick.SetActive(isEnable);
            }
        }

        public void EnableHighlight(bool isEnable)
        {
            if (highlight != null)
            {
                highlight.SetActive(isEnable);
            }
        }

        void EnableAssetIcon(bool isEnable)
        {
            // The icon object's own flag is compared, so the icon is switched on or off even while
            // the slot or its panel is hidden.
            if (assetIcon.gameObject.activeSelf != isEnable)
            {
                assetIcon.gameObject.SetActive(isEnable);
            }
        }

        public void ShowFixContentOnly(string fixedContent)
        {
            // The text is set verbatim, and the tick state is left as it was.
            EnableAssetIcon(false);
            assetValue.text = fixedContent;
        }
    }
}
