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
   }
}
