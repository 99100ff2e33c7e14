/*
 * Fills the floor detail panel for one floor: its title, the first-clear rewards, the loot that
 * can drop there, and whether play is allowed. Slot views are reused across calls. Slot i of each
 * list is reused when present and fetched new otherwise, and slots beyond the new item count are
 * returned to the pooler. AvailableFloor should be set before ShowFloorInfo so the play check
 * compares against the current unlocked floor.
 */
using System.Collections.Generic;
using SYTENEX.Common.Pooling;
using SYTENEX.Data;
using SYTENEX.Entry.Tower;
using SYTENEX.Gameplay.Loot;
using SYTENEX.UI;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Entry.View.Tower
{
    public class FloorInfo : MonoBehaviour
    {
        [SerializeField] private Text floorName;
        [SerializeField] private RectTransform clearRewardAnchor;
        [SerializeField] private RectTransform obtainableItemsAnchor;
        [SerializeField] private CanvasGroup groupBtnPlay;
        private const string FLOOR = "Floor <color=red>{0}</color>";
        private int availableFloor = 1;

        private readonly List<AssetSlotView> clearAssetSlotViews = new List<AssetSlotView>();
        private readonly List<AssetSlotView> obtainableAssetSlotViews = new List<AssetSlotView>();

        public int AvailableFloor
        {
            set { availableFloor = value; }
        }

        public void ShowFloorInfo(int floorId, FloorReward floorReward)
        {
            floorName.text = string.Format(FLOOR, floorId);

            // Floors at or below the highest first-cleared level show their clear rewards with a
            // tick.
            bool isHasClearTower = DataManager.Instance.TowerDataManager.FirstClearHighestLevel >= floorId;
            int index = -1;
            List<AssetStruct> rewardItems = TowerRewardConfig.GetClearReward(floorId);
            LootData loot = GameLootConfig.GetTowerLootConfig(floorId);

            for (int i = 0; i < rewardItems.Count; i++)
            {
                AssetStruct asset = rewardItems[i];
                AssetSlotView originAssetUI = GetAssetSlotIndex(i, clearAssetSlotViews);
                originAssetUI.ShowAssetIcon(asset.AssetType, asset.AssetId, asset.Value, isEnableTick: isHasClearTower);
                originAssetUI.Init(clearRewardAnchor);
                index = i;
            }

            // index is the last filled slot, or -1 when there were no rewards, in which case every
            // cached slot is surplus. Removing a slot shrinks the list, so i steps back to read
            // the next slot from the same position.
            for (int i = index + 1; i < clearAssetSlotViews.Count; i++)
            {
                AssetSlotView surplusSlot = clearAssetSlotViews[i];
                clearAssetSlotViews.Remove(surplusSlot);
                i--;
                ObjectPooler.Instance.PushDontDestroyObjectItem(surplusSlot.gameObject);
            }

            index = -1;
            for (int i = 0; i < loot.LootItems.Count; i++)
            {
                AssetStruct asset = loot.LootItems[i].AssetStruct;
                AssetSlotView slotView = GetAssetSlotIndex(i, obtainableAssetSlotViews);
                slotView.ShowAssetIcon(asset.AssetType, asset.AssetId, loot.LootItems[i].BaseValue);
                slotView.Init(obtainableItemsAnchor);
                index = i;
            }

            for (int i = index + 1; i < obtainableAssetSlotViews.Count; i++)
            {
                AssetSlotView surplusSlot = obtainableAssetSlotViews[i];
                obtainableAssetSlotViews.Remove(surplusSlot);
                i--;
                ObjectPooler.Instance.PushDontDestroyObjectItem(surplusSlot.gameObject);
            }

            // Play is enabled only for the current unlocked floor, and only if it has not been
            // first-cleared. For example, with available floor 7 and highest clear 6, floor 7 is
            // enabled. Otherwise the group is dimmed to half alpha and ignores clicks.
            EnableGroupPlayBtn(floorId == availableFloor && floorId > DataManager.Instance.TowerDataManager.FirstClearHighestLevel);
        }

        private AssetSlotView GetAssetSlotIndex(int index, List<AssetSlotView> slots)
        {
            if (index >= 0 && index < slots.Count)
                return slots[index];

            return GetMoreAssetSlotView(slots);
        }

        private AssetSlotView GetMoreAssetSlotView(List<AssetSlotView> slots)
        {
            var uiObject = ScriptableObjectData.DontDestroyObjectItem.GetAssetSlotItem();
            AssetSlotView slotView = uiObject.GetComponent<AssetSlotView>();
            slots.Add(slotView);
            return slotView;
        }

        private void EnableGroupPlayBtn(bool isEnable)
        {
            groupBtnPlay.interactable = isEnable;
            groupBtnPlay.blocksRaycasts = isEnable;
            groupBtnPlay.alpha = isEnable ? 1f : 0.5f;
        }
    }
}
