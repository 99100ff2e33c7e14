/*
 * Switches among three sub-panels of a character screen: base stat upgrade, weapon upgrade and
 * costume. Each sub-panel is loaded from Resources and instantiated the first time its property is
 * read. It is then fitted to this object's rect and placed behind its siblings. Each Open method
 * shows one panel and hides the other two, reading all three getters unless it returns early.
 * Awake opens the base stat panel, and OnSelectPanel routes toggle changes to the matching Open
 * method.
 */
namespace SYTENEX.Entry.Character {
    using UnityEngine;
    using UnityEngine.UI;

    public class CharacterPanelController : MonoBehaviour {
        /// <summary>
        /// Null until the BaseStatUpgrade getter first runs. The same lazy pattern backs
        /// weaponUpgrade and costumeCharacter.
        /// </summary>
        private BaseStatUpgrade baseStatUpgrade;
        public BaseStatUpgrade BaseStatUpgrade {
            get {
                if (baseStatUpgrade == null) {
                    var asset = Resources.Load<GameObject>("Prefab/UI/BaseStatUpgrade");
                    this.baseStatUpgrade = Instantiate(asset, this.transform).GetComponent<BaseStatUpgrade>();
                    var rectTrans = this.baseStatUpgrade.GetComponent<RectTransform>();
                    rectTrans.SetParent(this.GetComponent<RectTransform>());
                    // Zero offsetMin and offsetMax put the rect's edges exactly on its anchors, so
                    // it covers the area its anchors span inside this panel.
                    rectTrans.offsetMin = Vector2.zero;
                    rectTrans.offsetMax = Vector2.zero;
                    // The first sibling is drawn first, so the sub-panel sits behind this panel's
                    // other children.
                    rectTrans.SetAsFirstSibling();
                }

                return baseStatUpgrade;
            }
        }

        private WeaponUpgrade weaponUpgrade;
        public WeaponUpgrade WeaponUpgrade {
            get {
                if (weaponUpgrade == null) {
                    var asset = Resources.Load<GameObject>("Prefab/UI/WeaponUpgrade");
                    this.weaponUpgrade = Instantiate(asset, this.transform).GetComponent<WeaponUpgrade>();

                    var rectTrans = this.weaponUpgrade.GetComponent<RectTransform>();
                    rectTrans.SetParent(this.GetComponent<RectTransform>());
                    rectTrans.offsetMin = Vector2.zero;
                    rectTrans.offsetMax = Vector2.zero;
                    rectTrans.SetAsFirstSibling();
                }

                return weaponUpgrade;
            }
        }

        private SkinCharacterUI costumeCharacter;
        public SkinCharacterUI CostumeCharacter {
            get {
                if (costumeCharacter == null) {
                    var asset = Resources.Load<GameObject>("Prefab/UI/CostumeCharacterUI");
                    this.costumeCharacter = Instantiate(asset, this.transform).GetComponent<SkinCharacterUI>();

                    var rectTrans = this.costumeCharacter.GetComponent<RectTransform>();
                    rectTrans.SetParent(this.GetComponent<RectTransform>());
                    rectTrans.offsetMin = Vector2.zero;
                    rectTrans.offsetMax = Vector2.zero;
                    rectTrans.SetAsFirstSibling();
                }

                return costumeCharacter;
            }
        }

        [SerializeField]
        private RectTransform rectBtnCharacter;
        [SerializeField]
        private RectTransform rectBtnWeapon;
        [SerializeField]
        private RectTransform rectBtnCostume;
        [SerializeField]
        private RectTransform rectHighlight;
        /// <summary>
        /// Index order matters: OnSelectPanel maps toggle 0 to base stats, 1 to weapon and 2 to
        /// costume.
        /// </summary>
        [SerializeField]
        private Toggle[] allToggle;

        /// <summary>
        /// Opens the base stat panel as the default view. If the freshly loaded panel is already
        /// active, the early return in OpenBaseStatUpgrade leaves the other two uncreated until
        /// they are first read.
        /// </summary>
        private void Awake() {
            OpenBaseStatUpgrade();
        }

        public void SetActive(bool isActive) {
            this.gameObject.SetActive(isActive);
        }

        public void OnSelectPanel() {
            // Every toggle that is on triggers its Open call in index order, so if several are on,
            // the highest index ends up shown. Indices above 2 match no case.
            for (int i = 0; i < allToggle.Length; i++)
                if (allToggle[i].isOn) {
                    switch (i) {
                        case 0:
                            OpenBaseStatUpgrade();
                            break;
                        case 1:
                            OpenWeaponUpgrade();
                            break;
                        case 2:
                            OpenSkinSelect();
                            break;
                    }
                }
        }

        public void OpenBaseStatUpgrade() {
            // Reading the property creates the panel if needed. If it is already showing, nothing
            // else changes and the other panels are left as they are.
            if (this.BaseStatUpgrade.isActiveAndEnabled) {
                return;
            }

            this.WeaponUpgrade.SetActive(false);
            this.BaseStatUpgrade.SetActive(true);
            CostumeCharacter.SetActive(false);
        }

        public void OpenWeaponUpgrade() {
            if (this.WeaponUpgrade.isActiveAndEnabled) {
                return;
            }
            this.BaseStatUpgrade.SetActive(false);
            this.WeaponUpgrade.SetActive(true);
            CostumeCharacter.SetActive(false);
        }

        public void OpenSkinSelect() {
            if (CostumeCharacter.isActiveAndEnabled) {
                return;
            }

            this.WeaponUpgrade.SetActive(false);
            this.BaseStatUpgrade.SetActive(false);
            CostumeCharacter.SetActive(true);
        }

        /// <summary>
        /// Reparents the highlight under the given button and zeroes its anchored position, placing
        /// it at that parent's anchor point.
        /// </summary>
        private void SetUpHighlight(RectTransform parent) {
            rectHighlight.SetParent(parent);
            rectHighlight.anchoredPosition3D = Vector3.zero;
        }
    }
}
