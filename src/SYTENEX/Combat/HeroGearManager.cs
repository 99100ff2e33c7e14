/*
 * Dresses the hero at setup: Init loads the costume prefab chosen in the gameplay config and
 * attaches the configured weapon to it. The skin must load first because the weapon is parented to
 * a joint on the skin model; if the skin fails, no weapon is added.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
    public class HeroGearManager : MonoBehaviour
    {
        private GameObject modelObject;

        public void Init()
        {
            SetUpSkin();
            SetUpGear();
        }

        private void SetUpSkin()
        {
            int costumeId = ScriptableObjectData.GameplayConfig.CostumeId;
            // The costume id goes into the path, so id 3 loads .../Skins/Skin3 from Resources; a
            // missing asset is logged and leaves modelObject null.
            string costumePath = $"Prefab/Character/Hero/Hero0/Skins/Skin{costumeId}";
            Object characterPrefab = Resources.Load(costumePath);

            if (characterPrefab == null)
            {
                Debug.LogError("Fail to load model at path: " + costumePath);
                return;
            }

            modelObject = Instantiate(characterPrefab, transform) as GameObject;

            modelObject.transform.localPosition = Vector3.zero;
            modelObject.transform.localScale = Vector3.one;
            modelObject.transform.localEulerAngles = new Vector3(0, 90, 0);
        }


        void SetUpGear()
        {
            WeaponType currentWeapon = ScriptableObjectData.GameplayConfig.WeaponType;

            //HERO
            if (modelObject == null)
            {
                return;
            }

            GameObject weaponPrefab = null;
            // Spear is the only weapon type with its own prefab; every other value takes the
            // default sword branch.
            switch (currentWeapon)
            {
                default:
                    weaponPrefab = Resources.Load<GameObject>("Prefab/Character/Weapon/Sword/vk1-kiem");
                    break;
                case WeaponType.Spear:
                    weaponPrefab = Resources.Load<GameObject>("Prefab/Character/Weapon/Spear/vk2-thuong");
                    break;
            }


            if (weaponPrefab == null)
            {
                Debug.LogError("Failed to load weapon");
                return;
            }

            HeroModelFxController heroModelFxController = modelObject.GetComponent<HeroModelFxController>();
            // The effect controller is initialised before its WeaponJoin is used as the weapon's
            // parent.
            heroModelFxController.Init();
            GameObject weapon = Instantiate(weaponPrefab, heroModelFxController.WeaponJoin);
            weapon.transform.localPosition = new Vector3(-0.333f, 0f, 0f);
            weapon.transform.localScale = Vector3.one;
            weapon.transform.localEulerAngles = new Vector3(0, -90, 0f);
        }
    }

}//End SYTENEX.Combat
