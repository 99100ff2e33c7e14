/*
 * Drives the weapon screen for the currently selected hero. It lists the hero's usable weapon
 * types as buttons and shows the chosen weapon's art, stats and skill. From there the player can
 * equip, buy, try or upgrade that weapon. The screen's state is the selected type and id, whose
 * property setters re-fetch the weapon config, so the type must be assigned before the id. Every
 * action writes through DataManager and then calls ShowSelectedWeaponInfo, which redraws the
 * buttons and hands off to DisplayUpgradeInfo for the stat preview and cost. Level and star
 * upgrades share one button, and its click is routed by the weapon's current level and star.
 */
using SYTENEX.Data;
using SYTENEX.Data.Character;
using SYTENEX.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Entry.Character
{
    public class WeaponUpgrade : MonoBehaviour
    {
        [Header("Weapon")]
        [SerializeField] private Image weaponImage;
        [SerializeField] private Text txtWeaponName;
        [SerializeField] private GameObject btnEquip;
        [SerializeField] private GameObject equipedMark;
        [SerializeField] private GameObject btnUnlock;
        [SerializeField] private AssetSlotView unlockPrice;
        [SerializeField] private BtnSelectWeaponType[] listBtnSelectWeaponType;
        [SerializeField] private RectTransform highlight;
        [SerializeField] private WeaponSkillInfoPanel weaponSkillInfoPanel;
        [SerializeField] private GameObject btnTryWeapon;

        [Header("Upgrade Weapon")]
        [SerializeField] private BtnUpgradeStat btnUpgradeStat;
        [SerializeField] private StatWeaponDisplayComponent weaponDmgDisplay;
        [SerializeField] private StatWeaponDisplayComponent weaponCritChanceDisplay;
        [SerializeField] private StatWeaponDisplayComponent weaponCritDamageDisplay;
        [SerializeField] private Text txtWeaponLevelBefore;
        [SerializeField] private Image avaBefore;
        [SerializeField] private Image avaAfter;
        [SerializeField] private Image bgAvaBefore;
        [SerializeField] private Image bgAvaAfter;
        [SerializeField] private List<Sprite> listBgAvatarByStar;
        [SerializeField] private Text txtWeaponLevelAfter;
        [SerializeField] private PropertyMaterialGroupView materialGroupView;

        [Header("Panel")]
        [SerializeField] private GameObject weaponUpgradeInfoPanel;
        [SerializeField] private GameObject skillInfoPanel;
        [SerializeField] private Toggle defaultToggleOnOpen;

        private WeaponType selectedWeaponType;
        /// <summary>
        /// Assigning the type also refreshes the type config and the skill panel, but it looks up
        /// the weapon config with whatever id is still stored. Callers therefore assign
        /// SelectedWeaponId afterwards, so the config matches the new type and id pair.
        /// </summary>
        private WeaponType SelectedWeaponType
        {
            get => selectedWeaponType;
            set
            {
                selectedWeaponType = value;
                selectedWeaponConfig = ScriptableObjectData.WeaponCollection.GetWeaponConfig(selectedWeaponType, selectedWeaponId);
                selectedWeaponTypeConfig = ScriptableObjectData.WeaponCollection.GetWeaponTypeConfig(selectedWeaponType);
                ShowWeaponSkillInfo();
            }
        }

        private int selectedWeaponId;
        /// <summary>
        /// Only the weapon config is refreshed here, using the current type; the type config and
        /// skill panel stay as they were.
        /// </summary>
        private int SelectedWeaponId
        {
            get => selectedWeaponId;
            set
            {
                selectedWeaponId = value;
                selectedWeaponConfig = ScriptableObjectData.WeaponCollection.GetWeaponConfig(selectedWeaponType, selectedWeaponId);
            }
        }

        private WeaponConfig selectedWeaponConfig;
        private WeaponTypeConfig selectedWeaponTypeConfig;

        private List<WeaponType> listWeaponTypes;
        /// <summary>
        /// OnEnable compares this hero with the data manager's current selection to decide whether
        /// the screen must be rebuilt.
        /// </summary>
        private int selectedHeroId;


        /// <summary>
        /// Loads the hero's equipped type and id, builds the type buttons and draws the screen. It
        /// also registers UpgradeWeaponBtnClick on the upgrade button, which is the route from that
        /// button into the level and star upgrade methods.
        /// </summary>
        void Awake()
        {
            var heroDataManager = DataManager.Instance.HeroDataManager;
            selectedHeroId = heroDataManager.GetSelectedHero();
            SelectedWeaponType = heroDataManager.GetSelectedWeaponType(selectedHeroId);
            SelectedWeaponId = heroDataManager.GetSelectedWeaponId(selectedHeroId);

            GetListHeroWeaponType();
            InitBtnSelectWeaponType();

            ShowSelectedWeaponInfo();

            btnUpgradeStat.AddOnUpgradeListener(UpgradeWeaponBtnClick);
        }

        private void OnEnable()
        {
            // When the same hero is still selected nothing is rebuilt, so reopening the screen
            // keeps the last browsed weapon.
            if (selectedHeroId == DataManager.Instance.HeroDataManager.GetSelectedHero())
                return;

            selectedHeroId = DataManager.Instance.HeroDataManager.GetSelectedHero();
            // Re-runs the whole Awake setup for the newly selected hero.
            Awake();
        }

        private void GetListHeroWeaponType()
        {
            var heroConfig = ScriptableObjectData.GetHeroConfig(selectedHeroId);
            // The order of this list fixes which button stands for which type: button i shows
            // listWeaponTypes[i] and reports i back to OnSelectWeaponIndex.
            listWeaponTypes = heroConfig.UsableWeaponTypes;
        }

        private void InitBtnSelectWeaponType()
        {
            // With more types than buttons, no button is set up at all. With fewer types, the
            // extra buttons keep their previous state.
            if (listWeaponTypes.Count > listBtnSelectWeaponType.Length)
            {
                Debug.LogError("Not enough btn select weapon");
                return;
            }
            for (int i = 0; i < listWeaponTypes.Count; i++)
            {
                BtnSelectWeaponType btn = listBtnSelectWeaponType[i];
                btn.SetListener(OnSelectWeaponIndex);
                btn.SetIcon(ScriptableObjectData.WeaponCollection.GetWeaponTypeIcon(listWeaponTypes[i]));
                // A button shows a lock only when its type is not unlocked and the weapon of that
                // type with the currently selected id is not available either. The id checked is
                // the screen's selected one for every button.
                btn.EnableLock(!DataManager.Instance.WeaponDataManager.IsWeaponTypeUnlocked(listWeaponTypes[i], false) 
                    && !DataManager.Instance.WeaponDataManager.IsWeaponAvailable(listWeaponTypes[i], selectedWeaponId));
            }
        }

        private void OnSelectWeaponIndex(int weaponTypeIndex)
        {
            // Clicking the already selected type does nothing, so the browsed weapon is not reset
            // to the highest available one.
            if (listWeaponTypes[weaponTypeIndex] == selectedWeaponType)
                return;
            SelectedWeaponType = listWeaponTypes[weaponTypeIndex];
            // Switching type jumps to the highest available weapon id of the new type.
            SelectedWeaponId = DataManager.Instance.WeaponDataManager.GetHighestAvailableWeaponId(selectedWeaponType);

            // The spear is granted for free when chapter 1 reports a point value of 36, the
            // free-unlock condition quoted in the UnlockWeapon confirm text. The buttons are then
            // rebuilt so its lock clears.
            if (selectedWeaponType == WeaponType.Spear && !DataManager.Instance.WeaponDataManager.IsWeaponAvailable(selectedWeaponType, selectedWeaponId) && DataManager.Instance.StoryDataManager.GetChapterPoint(1) == 36)
            {
                DataManager.Instance.WeaponDataManager.UnlockWeapon(selectedWeaponType, selectedWeaponId);
                ScreenCover.ShowNotify("Congratulation!", "You have successfully unlocked the weapon!", null);
                InitBtnSelectWeaponType();
            }
            ShowSelectedWeaponInfo();
        }

        public void EquipWeapon()
        {
            // Saves the current type and id as the hero's equipped weapon; the redraw then shows
            // the equipped mark in place of the equip button.
            DataManager.Instance.HeroDataManager.SelectWeaponToUse(selectedHeroId, selectedWeaponType, selectedWeaponId);
            ShowSelectedWeaponInfo();
            ScreenCover.ShowToast("Weapon equiped");
        }
        
        

        public void UnlockWeapon()
        {
            // Nothing is spent here; the purchase happens in OnConfirmUnlockWeapon only after the
            // player accepts.
            ScreenCover.ShowConfirm("Unlock Weapon", "You can unlock this for free by getting enough 36 stars in chapter I.\nAre you sure you still want to purchase for this?", OnConfirmUnlockWeapon, OnDeclineUnlockWeapon);
        }
        
        

        private void ShowWeaponSkillInfo()
        {
            weaponSkillInfoPanel.ShowWeaponSkillInfo(selectedWeaponTypeConfig.WeaponSkillIcon, selectedWeaponTypeConfig.SkillName, selectedWeaponTypeConfig.SkillDesc);

        } 

        private void ShowSelectedWeaponInfo()
        {
            // IndexOf gives -1 when the type is not in the hero's list, and in that case every
            // button is unhighlighted.
            int selectedWeaponTypeIndex = listWeaponTypes.IndexOf(selectedWeaponType);
            for (int i = 0; i < listBtnSelectWeaponType.Length; i++)
            {
                // The highlighted button is the one at the weapon type's position in
                // listWeaponTypes, as the buttons report their index by that position.
                if (i == selectedWeaponTypeIndex)
                {
                    // The single shared highlight RectTransform is handed to one button only.
                    listBtnSelectWeaponType[selectedWeaponTypeIndex].EnableHighlight(true, highlight);
                    continue;
                } 
                listBtnSelectWeaponType[i].EnableHighlight(false, null);
            }

            weaponImage.sprite = selectedWeaponConfig.Texture;
            weaponImage.SetNativeSize();
            txtWeaponName.text = selectedWeaponConfig.WeaponName;

            // An unavailable weapon swaps the upgrade button for the unlock and try buttons and
            // shows its unlock price.
            bool available = DataManager.Instance.WeaponDataManager.IsWeaponAvailable(selectedWeaponType, selectedWeaponId);
            btnUpgradeStat.gameObject.SetActive(available);
            btnUnlock.SetActive(!available);
            btnTryWeapon.SetActive(!available);

            if (!available)
            {
                unlockPrice.ShowAssetIcon(selectedWeaponConfig.UnlockPrice, false);
            }
            
            // A weapon counts as equipped only when both type and id match the hero's saved
            // selection. Another id of the equipped type still gets an equip button if it is
            // available.
            if (selectedWeaponType == DataManager.Instance.HeroDataManager.GetSelectedWeaponType(selectedHeroId) &&
                selectedWeaponId == DataManager.Instance.HeroDataManager.GetSelectedWeaponId(selectedHeroId))
            {
                equipedMark.SetActive(true);
                btnEquip.SetActive(false);
            }
            else
            {
                btnEquip.SetActive(available);
                equipedMark.SetActive(false);
            }

            // Resets the tab toggle to its default on each redraw.
            defaultToggleOnOpen.isOn = true;
            DisplayUpgradeInfo();
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        private void OnConfirmUnlockWeapon()
        {
            // The price is read fresh from the collection for the same type and id pair, not from
            // selectedWeaponConfig.
            var unlockPrice = ScriptableObjectData.WeaponCollection.GetWeaponConfig(selectedWeaponType, selectedWeaponId).UnlockPrice;

            // Resources are checked before any are consumed. On success the weapon is unlocked and
            // equipped at once, then both the info view and the button locks are redrawn.
            if (DataManager.Instance.PlayerResourceManager.IsAssetAvailable(unlockPrice, true))
            {
                DataManager.Instance.PlayerResourceManager.ConsumeAsset(unlockPrice);
                DataManager.Instance.WeaponDataManager.UnlockWeapon(selectedWeaponType, selectedWeaponId);
                DataManager.Instance.HeroDataManager.SelectWeaponToUse(selectedHeroId, selectedWeaponType, selectedWeaponId);
                ShowSelectedWeaponInfo();
                InitBtnSelectWeaponType();
            }
            else
            {
                ScreenCover.ShowToast("Unlock failed. Not enough resources!");
            }
        }

        private void OnDeclineUnlockWeapon()
        {
        }

        public void TrySelectedWeapon()
        {
            ScreenCover.ShowConfirm("Try the weapon?", "Do you want to try this weapon in a game?", OnAcceptTrySelectedWeapon, null);
        }

        private void OnAcceptTrySelectedWeapon()
        {
            btnTryWeapon.SetActive(false);
            // Hides the parent screen and writes the try-out setup into the shared GameplayConfig.
            // Gameplay is loaded only after that, because loading reads the config.
            transform.parent.gameObject.SetActive(false);
            SetUpTryWeaponGameConfig();
            EntryController.Instance.LoadGameplayFromConfig();
        }

        private void SetUpTryWeaponGameConfig()
        {
            int costumeId = DataManager.Instance.HeroDataManager.GetSelectedCostumeId(selectedHeroId);
            // Uses the hero's saved costume id with the browsed weapon, which may not be unlocked
            // yet.
            ScriptableObjectData.GameplayConfig.SetUpHeroConfig(selectedHeroId, selectedWeaponType, selectedWeaponId, costumeId);
            ScriptableObjectData.GameplayConfig.GameMode = GameMode.TryWeapon;
            // Fixed tower and prop levels for TryWeapon mode.
            ScriptableObjectData.GameplayConfig.TowerLevel = 3;
            ScriptableObjectData.GameplayConfig.MaxPropLevel = 5;
        }

        public void UpgradeLevelWeaponClick()
        {
            // Weapon progress is fetched by type alone, so level and star belong to the type, not
            // to the selected id.
            var weapon = DataManager.Instance.WeaponDataManager.GetWeapon(selectedWeaponType);
            var upgradeCost = ScriptableObjectData.WeaponUpgradeResourceConfig.GetUpgradeMatterial(weapon.Level, weapon.Star);

            var isUpgradeAvailable = true;
            // Every cost entry is checked before anything is consumed, so a shortfall in any one
            // entry leaves all resources untouched.
            foreach (var asset in upgradeCost)
            {
                if (!DataManager.Instance.PlayerResourceManager.IsAssetAvailable(asset, true))
                {
                    isUpgradeAvailable = false;
                }
            }

            if (isUpgradeAvailable)
            {
                foreach (var asset in upgradeCost)
                {
                    DataManager.Instance.PlayerResourceManager.ConsumeAsset(asset);
                }
                // The level rises only after all costs are paid; the info view and the type
                // buttons are then redrawn.
                DataManager.Instance.WeaponDataManager.UpgradeLevel(selectedWeaponType);
                ShowSelectedWeaponInfo();
                InitBtnSelectWeaponType();
                ScreenCover.ShowToast("Upgrade Success!!");
            }
            else
            {
                ScreenCover.ShowToast("Upgrade failed. Not enough resources!");
            }

            
        }

        public void UpgradeStarWeaponClick()
        {
            var weapon = DataManager.Instance.WeaponDataManager.GetWeapon(selectedWeaponType);
            // Star cost depends only on the current star, while the level cost also uses the
            // level.
            var upgradeCost = ScriptableObjectData.WeaponUpgradeResourceConfig.GetUpStarMatterial(weapon.Star);

            // Uses the same all-or-nothing check as the level upgrade.
            bool enoughMatterial = true;
            foreach (var asset in upgradeCost)
            {
                if (!DataManager.Instance.PlayerResourceManager.IsAssetAvailable(asset, true))
                {
                    enoughMatterial = false;
                }
            }

            if (enoughMatterial)
            {
                foreach (var asset in upgradeCost)
                {
                    DataManager.Instance.PlayerResourceManager.ConsumeAsset(asset);
                }
                DataManager.Instance.WeaponDataManager.UpgradeStar(selectedWeaponType);
                ShowSelectedWeaponInfo();
                InitBtnSelectWeaponType();
                ScreenCover.ShowToast("Raise Success!!");
            }
            else
            {
                ScreenCover.ShowToast("Upgrade failed. Not enough resources!");
            }

            
        }

        private bool IsWeaponCanRaiseStar()
        {
            var weapon = DataManager.Instance.WeaponDataManager.GetWeapon(selectedWeaponType);
            // Level 20 is the top of a star, so from there the next step is a star raise rather
            // than a level.
            return (weapon.Level == 20);
        }

        private bool IsWeaponCanUpgrade()
        {
            var weapon = DataManager.Instance.WeaponDataManager.GetWeapon(selectedWeaponType);
            // Only star 4 at level 20 counts as fully upgraded; every other state allows a level
            // or star step.
            return !(weapon.Star == 4 && weapon.Level == 20);
        }

        private void DisplayUpgradePropertyDetail(BaseStatProperty property, StatWeaponDisplayComponent statDisplay)
        {
            var weapon = DataManager.Instance.WeaponDataManager.GetWeapon(selectedWeaponType);
            // The preview target is one level up, or at level 20 a wrap to level 1 of the next
            // star. Example: level 20, star 2 previews level 1, star 3; level 7, star 2 previews
            // level 8, star 2.
            var level = weapon.Level + 1;
            var star = weapon.Star;
            if (level > 20)
            {
                level = 1;
                star++;
            }
            // Both values are truncated to int, so the shown gain is the difference of the
            // truncated numbers.
            int curProp = (int)DataManager.Instance.WeaponDataManager.GetPropStat(property, selectedWeaponType);
            int nextProp = (int)DataManager.Instance.WeaponDataManager.GetPropStatByLevel(property, selectedWeaponType, level,star);
            string propName = HeroPropertyConfig.GetPropertyShowName(property);
            string curPropString = "" + curProp;
            // For example, current 120 and next 135 show 135 in orange followed by (+15) in green,
            // using rich-text color tags.
            string upgradePropString = string.Format("<color=orange>{0}</color> <color=green>(+{1})</color>", nextProp, nextProp - curProp);
            statDisplay.SetContent(propName, curPropString, upgradePropString);
        }

        private void DisplayUpgradeInfo()
        {
            // These rows are filled even when the weapon is fully upgraded; there
            // DisplayUpgradePropertyDetail previews level 1 of star 5.
            DisplayUpgradePropertyDetail(BaseStatProperty.Attack, weaponDmgDisplay);
            DisplayUpgradePropertyDetail(BaseStatProperty.CritRate, weaponCritChanceDisplay);
            DisplayUpgradePropertyDetail(BaseStatProperty.CritDamage, weaponCritDamageDisplay);

            // Upgrade Weapon level Info
            if (IsWeaponCanUpgrade())
            {
                var weapon = DataManager.Instance.WeaponDataManager.GetWeapon(selectedWeaponType);
                // A star raise shows the next star's frame and avatar and an after-level of +1,
                // since the level restarts at 1.
                if (IsWeaponCanRaiseStar())
                {
                    var upgradeCost = ScriptableObjectData.WeaponUpgradeResourceConfig.GetUpStarMatterial(weapon.Star);
                    avaBefore.sprite = DataManager.Instance.WeaponDataManager.GetAvatarWeaponByStar(selectedWeaponType, weapon.Star);
                    bgAvaBefore.sprite = listBgAvatarByStar[weapon.Star];
                    txtWeaponLevelBefore.text = "+" + weapon.Level;
                    txtWeaponLevelAfter.text = "+" + (0 + 1);

                    // The clamp keeps the after-frame index inside listBgAvatarByStar. With five
                    // frames, star 4 plus one gives index 5, which clamps to 4.
                    var iStarUp = Mathf.Clamp(weapon.Star + 1, 0, listBgAvatarByStar.Count - 1);
                    bgAvaAfter.sprite = listBgAvatarByStar[iStarUp];
                    avaAfter.sprite = DataManager.Instance.WeaponDataManager.GetAvatarWeaponByStar(selectedWeaponType, weapon.Star + 1);

                    DisplayMatterialNeed(upgradeCost);
                    // The button shows only the first cost entry; the full list goes to the
                    // material group view.
                    btnUpgradeStat.ShowUpgradeRequire(upgradeCost[0]);
                    btnUpgradeStat.SetBtnContent("RAISE UP", TextAnchor.MiddleRight);
                }
                else
                {
                    var upgradeCost = ScriptableObjectData.WeaponUpgradeResourceConfig.GetUpgradeMatterial(weapon.Level, weapon.Star);
                    avaBefore.sprite = DataManager.Instance.WeaponDataManager.GetAvatarWeaponByStar(selectedWeaponType, weapon.Star);
                    bgAvaBefore.sprite = listBgAvatarByStar[weapon.Star];
                    avaAfter.sprite = DataManager.Instance.WeaponDataManager.GetAvatarWeaponByStar(selectedWeaponType, weapon.Star);
                    bgAvaAfter.sprite = listBgAvatarByStar[weapon.Star];
                    txtWeaponLevelBefore.text = "+" + weapon.Level;
                    txtWeaponLevelAfter.text = "+" + (weapon.Level + 1);
                    DisplayMatterialNeed(upgradeCost);
                    btnUpgradeStat.ShowUpgradeRequire(upgradeCost[0]);
                    btnUpgradeStat.SetBtnContent("UPGRADE", TextAnchor.MiddleRight);
                }
            }
            else
            {
                // At max, the material list and the cost on the button are hidden and the button
                // reads MAX.
                materialGroupView.SetActive(false);
                btnUpgradeStat.EnableAssetRequire(false);

                btnUpgradeStat.SetBtnContent("MAX", TextAnchor.MiddleCenter);
            }
        }

        private void DisplayMatterialNeed(List<Data.AssetStruct> upgradeCost)
        {
            materialGroupView.ShowMaterialNeed(upgradeCost);
        }

        /// <summary>
        /// Routes the shared upgrade button: nothing happens at max, level 20 leads to a star
        /// raise, and any other level leads to a level upgrade.
        /// </summary>
        public void UpgradeWeaponBtnClick()
        {
            if (IsWeaponCanUpgrade())
            {
                if (IsWeaponCanRaiseStar())
                {
                    UpgradeStarWeaponClick();
                    return;
                }

                UpgradeLevelWeaponClick();
            }
        }

        /// <summary>
        /// Each tab toggle shows its panel while on and hides it while off.
        /// </summary>
        public void SwitchWeaponUpgradePanel(Toggle toggleCheck)
        {
            if(toggleCheck.isOn)
            {
                weaponUpgradeInfoPanel.SetActive(true);
            }
            else
            {
                weaponUpgradeInfoPanel.SetActive(false);
            }
        }

        public void SwitchWeaponSkillPanel(Toggle toggleCheck)
        {
            if (toggleCheck.isOn)
            {
                skillInfoPanel.SetActive(true);
            }
            else
            {
                skillInfoPanel.SetActive(false);
            }
        }
    }

}
