/*
 * Fills a layout with one pooled slot for each owned item every time the panel is enabled. Slot
 * views from earlier showings are reused, and surplus ones go back to the pool. Deprecated items
 * are skipped and leave no gap in the layout.
 */
using System.Collections.Generic;
using SYTENEX.Common.Pooling;
using SYTENEX.Data;
using SYTENEX.UI;
using UnityEngine;

namespace SYTENEX.Entry.Inventory
{
   public class InventoryPanelController : MonoBehaviour
   {
      [SerializeField] private RectTransform layout;

      /// <summary>
      /// Holds the slots in display order across enables, so later showings reuse them instead of
      /// taking new ones.
      /// </summary>
      private readonly List<AssetSlotView> listSlotViews = new List<AssetSlotView>();

      private void OnEnable()
      {
         ShowInventory();
      }

      private void ShowInventory()
      {
         var index = 0;
         var inventory = DataManager.Instance.PlayerResourceManager.GetPlayerResourceByType(AssetType.Item);
         AssetStruct asset = null;
         foreach (var item in inventory)
         {
            if (ScriptableObjectData.ItemDatabase.IsDeprecatedItem(AssetType.Item, item.Key)) continue;
            asset = new AssetStruct(AssetType.Item, item.Key, item.Value);
            // The index counts only items that are shown. Slot i is reused if it exists; otherwise
            // a new slot is taken from the pool and appended.
            var slot = GetAssetSlotIndex(index);
            slot.ShowAssetIcon(asset, false);
            slot.Init(layout, false);
            index++;
         }
         // Walks back from the end so that removals don't shift entries not yet visited. For
         // example, 5 slots from last time and 3 items now return slots 4 and 3 to the pool.
         for (var i = listSlotViews.Count - 1; i >= index; i--)
         {
            var slot = listSlotViews[i];
            listSlotViews.Remove(slot);
            ObjectPooler.Instance.PushDontDestroyObjectItem(slot.gameObject);
         }
      }

      public void SetActive(bool isActive)
      {
         gameObject.SetActive(isActive);
      }

      private AssetSlotView GetAssetSlotIndex(int index)
      {
         if (index >= 0 && index < listSlotViews.Count)
         {
            return listSlotViews[index];
         }

         return GetMoreAssetSlotView();
      }

      private AssetSlotView GetMoreAssetSlotView()
      {
         var slotObject = ScriptableObjectData.DontDestroyObjectItem.GetAssetSlotItem();
         var result = slotObject.GetComponent<AssetSlotView>();
         listSlotViews.Add(result);
         return result;
      }
   }
}
