/*
 * Shows the selected hero's base-stat properties and spends resources either to level the selected
 * property or, when HeroDataManager allows it, to raise the level cap. OnEnable reads the selected
 * hero and SelectProperty picks a property. Both redraw through ShowPropertiesInfo, which fills
 * every row and then puts the button in one of three states: raise, upgrade or max. A click
 * reaches UpgradeBtnClick through the listener added in Awake. That method repeats the raise test,
 * so the action matches the state shown. After a successful spend the panel redraws from the saved
 * levels.
 */
using System;
using System.Collections.Generic;
using SYTENEX.Data;
using SYTENEX.Data.Character;
using SYTENEX.Data.Quest;
using UnityEngine;

namespace SYTENEX.Entry.Character
{
    /// <summary>
    /// Hero base-stat panel of the character screen (prefab "Prefab/UI/BaseStatUpgrade"): a row per
    /// property with its level, cap and stat, and one upgrade button with the selected property's
    /// cost. Once every property is at the cap the button raises the cap instead.
    /// </summary>
    public class BaseStatUpgrade : MonoBehaviour
    {
        /// <summary>
        /// One row per property, in BaseStatProperty order.
        /// </summary>
        [SerializeField] private StatWeaponDisplayComponent[] listPropertyDisplay;
        [SerializeField] private BtnUpgradeStat btnUpgradeStat;
        [SerializeField] private PropertyMaterialGroupView materialGroupView;

        /// <summary>
        /// OnEnable does not reset this, so the last picked property stays selected when the panel
        /// is shown again. Until a row is picked it holds the enum value 0.
        /// </summary>
        private BaseStatProperty selectedProperty;
        /// <summary>
        /// Read again on every OnEnable, so a hero chosen elsewhere shows up the next time the
        /// panel is shown.
        /// </summary>
        private int selectedHeroId;

        void Awake()
        {
            // Awake runs once per component, so the listener is added a single time however often
            // the panel is enabled.
            btnUpgradeStat.AddOnUpgradeListener(UpgradeBtnClick);
        }

        private void OnEnable()
        {
            selectedHeroId = DataManager.Instance.HeroDataManager.GetSelectedHero();
            ShowPropertiesInfo();
        }

        /// <summary>
        /// A property row's button passes the property's index.
        /// </summary>
        public void SelectProperty(int propertyIndex)
        {
            // The cast accepts any int, so the index must be a defined BaseStatProperty value with
            // a matching row.
            selectedProperty = (BaseStatProperty)propertyIndex;
            ShowPropertiesInfo();
        }

        private void ShowPropertiesInfo()
        {
            var heroDataManager = DataManager.Instance.HeroDataManager;
            var propertyConfig = ScriptableObjectData.GetHeroConfig(selectedHeroId).PropertyConfig;
            // The cap is read once and used in every row's label and in both of its stat lookups.
            int maxLevel = heroDataManager.GetMaxPropertyLevel(selectedHeroId);
            foreach (BaseStatProperty property in Enum.GetValues(typeof(BaseStatProperty)))
            {
                int level = heroDataManager.GetPropertyLevel(property, selectedHeroId);
                // Stats are truncated to int for display. For example, a current stat of 120 and a
                // next-level stat of 135 show "120" and an orange 135 with a green (+15).
                int curProp = (int)propertyConfig.GetPropertyStatLevel(property, level, maxLevel);
                int nextProp = (int)propertyConfig.GetPropertyStatLevel(property, level + 1, maxLevel);
                string propName = string.Format("{0} {1}/{2}", HeroPropertyConfig.GetPropertyShowName(property), level, maxLevel);
                // Rows are indexed by the property's numeric value, so listPropertyDisplay needs
                // an entry for every enum value or this indexing throws.
                listPropertyDisplay[(int)property].SetContent(propName, "" + curProp, string.Format("<color=orange>{0}</color> <color=green>(+{1})</color>", nextProp, nextProp - curProp));
            }

            // The raise state is tested before the selected property's level, in the same order as
            // UpgradeBtnClick, so the label and the action agree.
            if (heroDataManager.IsAvailableToRaiseMaxLevelProperty(selectedHeroId))
            {
                ShowCost(new List<AssetStruct> { GetRaiseMaxLevelCost() }, "RAISE UP");
            }
            else if (heroDataManager.GetPropertyLevel(selectedProperty, selectedHeroId) < maxLevel)
            {
                // Only the selected property's level decides between UPGRADE and MAX; other
                // properties may still be below the cap.
                ShowCost(GetUpgradeCost(), "UPGRADE");
            }
            else
            {
                // In the MAX state a click still reaches UpgradePropertyClick, which fails its
                // level test and shows the failure toast.
                materialGroupView.SetActive(false);
                btnUpgradeStat.EnableAssetRequire(false);
                btnUpgradeStat.SetBtnContent("MAX", TextAnchor.MiddleCenter);
            }
        }

        /// <summary>
        /// The list must not be empty: the button shows only cost[0], while the material group
        /// shows the whole list.
        /// </summary>
        private void ShowCost(List<AssetStruct> cost, string btnContent)
        {
            materialGroupView.ShowMaterialNeed(cost);
            btnUpgradeStat.ShowUpgradeRequire(cost[0]);
            btnUpgradeStat.SetBtnContent(btnContent, TextAnchor.MiddleRight);
        }

        /// <summary>
        /// Gold, chaos and the property's material for the selected property's next level, each
        /// priced by the cap as HeroDataManager.IsAvailableToUpgrade prices them.
        /// </summary>
        private List<AssetStruct> GetUpgradeCost()
        {
            var upgradeConfig = ScriptableObjectData.PropertyUpgradeConfig;
            int level = DataManager.Instance.HeroDataManager.GetPropertyLevel(selectedProperty, selectedHeroId);
            int maxLevel = DataManager.Instance.HeroDataManager.GetMaxPropertyLevel(selectedHeroId);
            // Entry order matters, because ShowCost puts the first entry, the
            // GetAssetUpgradeRequire one, on the button.
            return new List<AssetStruct>
            {
                upgradeConfig.GetAssetUpgradeRequire(selectedProperty, level, maxLevel),
                upgradeConfig.GetChaosMaterialNeed(level, maxLevel),
                upgradeConfig.GetMaterialNeed(selectedProperty, level, maxLevel),
            };
        }

        /// <summary>
        /// The price depends only on the current cap, so it changes after every raise.
        /// </summary>
        private AssetStruct GetRaiseMaxLevelCost()
        {
            return ScriptableObjectData.PropertyUpgradeConfig.GetAssetRaiseMaxLevelRequire(DataManager.Instance.HeroDataManager.GetMaxPropertyLevel(selectedHeroId));
        }

        public void UpgradeBtnClick()
        {
            // Once every property is at the cap the click raises the cap.
            if (DataManager.Instance.HeroDataManager.IsAvailableToRaiseMaxLevelProperty(selectedHeroId))
            {
                RaiseMaxLevelClick();
                return;
            }

            UpgradePropertyClick();
        }

        private void UpgradePropertyClick()
        {
            var heroDataManager = DataManager.Instance.HeroDataManager;
            var upgradeCost = GetUpgradeCost();
            // Every cost is checked before any is spent, and only below the cap.
            if (heroDataManager.GetPropertyLevel(selectedProperty, selectedHeroId) < heroDataManager.GetMaxPropertyLevel(selectedHeroId)
                && upgradeCost.TrueForAll(asset => DataManager.Instance.PlayerResourceManager.IsAssetAvailable(asset, true)))
            {
                // Each entry is consumed in list order. Only then does the level go up, the quest
                // counter advance by one and the panel redraw with the new level and the next
                // cost.
                upgradeCost.ForEach(DataManager.Instance.PlayerResourceManager.ConsumeAsset);
                heroDataManager.LevelUpProperty(selectedProperty, selectedHeroId);
                DataManager.Instance.GainQuestProcess(QuestId.UpgradeProperty, 1);
                ShowPropertiesInfo();
                ScreenCover.ShowToast("Upgrade Success!!");
            }
            else
            {
                ScreenCover.ShowToast("Upgrade failed. Not enough resources!");
            }
        }

        private void RaiseMaxLevelClick()
        {
            var heroDataManager = DataManager.Instance.HeroDataManager;
            var raiseCost = GetRaiseMaxLevelCost();
            // The raise costs a single asset, so one check covers it.
            if (DataManager.Instance.PlayerResourceManager.IsAssetAvailable(raiseCost, true))
            {
                DataManager.Instance.PlayerResourceManager.ConsumeAsset(raiseCost);
                heroDataManager.RaiseMaxLevelProperty(selectedHeroId);
                // The cap is read after RaiseMaxLevelProperty, so analytics logs the new cap.
                GameAnalytics.LogRaiseUpMaxPropertyLevel(heroDataManager.GetMaxPropertyLevel(selectedHeroId));
                // The redraw shows every label against the new cap and chooses the button state
                // again.
                ShowPropertiesInfo();
                ScreenCover.ShowToast("Raise Success!!");
            }
            else
            {
                ScreenCover.ShowToast("Upgrade failed. Not enough resources!");
            }
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    }
}
