using GameEvent;
using SYTENEX.Data;
using UnityEngine;

namespace SYTENEX.Entry
{
   /// <summary>
   /// The buttons forward to EntryController.Instance, which must exist before they are pressed.
   /// </summary>
   public class EntryTopBarController : MonoBehaviour
   {
      [SerializeField] private GameObject btnBack;
      [SerializeField] private GameObject btnSetting;

      public void SetActive(bool isActive)
      {
         gameObject.SetActive(isActive);
      }
      public void EnableMainMenuView(bool isEnable)
      {
      }

      public void OnBackScreen()
      {
         EntryController.Instance.OnBackScreen();
      }

      public void OnSetting()
      {
         EntryController.Instance.OpenSettingPanel();
      }

      /// <summary>
      /// The gold and gem buttons (asset id 1 and 2) open the shop on that asset's tab.
      /// </summary>
      public void OnBuyAsset(int assetId)
      {
         EventDispatcher.Instance.Dispatch(new AssetBuyClickedEvent(assetId));
      }
   }
}
