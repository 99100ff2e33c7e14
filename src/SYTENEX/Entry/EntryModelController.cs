/*
 * Displays the menu's Spine hero model, which can be moved under another UI parent. It plays an
 * upgrade effect on request and loops an idle animation chosen by weapon type.
 */
using SYTENEX.Data;
using Spine.Unity;
using UnityEngine;

namespace SYTENEX.Entry
{
   public class EntryModelController : MonoBehaviour
   {
   
      [SerializeField] private RectTransform root;
      [SerializeField] private SkeletonGraphic modelGraphic;
      [SerializeField] private SpineUIEffectAnimEventTrigger upgradeModelEffect;
      
      private void OnEnable()
      {
         // Delays the animation call by one frame's delta time instead of setting it while the
         // object is enabling.
         Invoke(nameof(PlayAnimWithSelectedWeapon), Time.deltaTime);
      }

      public void SetAnchored(RectTransform parent)
      {
         // Reparenting keeps the old offset and scale, so both are reset to fit the new parent.
         root.SetParent(parent);
         root.anchoredPosition = Vector2.zero;
         root.localScale = Vector3.one;

      }

      [ContextMenu("Do Upgrade effect")]
      public void DoUpgradeEffect()
      {
         upgradeModelEffect.SetActive(true);
         upgradeModelEffect.ClearTracks();
         upgradeModelEffect.PlayDefinedDefaultAnimation();
      }
      
      public void SetActive(bool isActive)
      {
         gameObject.SetActive(isActive);
      }
      
      private void PlayAnimWithSelectedWeapon()
      {
         // Reads the weapon type of hero 0, not of the selected hero. Enum value 0 gives
         // "Idle-vk1", which loops on track 0.
         var weaponTypeNumber = (int)DataManager.Instance.HeroDataManager.GetSelectedWeaponType(0) + 1;
         var animName = "Idle-vk" + weaponTypeNumber;
         modelGraphic.AnimationState.SetAnimation(0, animName, true);
      }
   }
}
