/*
 * Lists the selected hero's costumes, shows the picked one, and lets the player buy it or wear it.
 * OnEnable loads the hero's costume list and the costume being worn. A button's index picks from
 * that same list, and every change redraws through ShowSelectedCostumeInfo, which reads the unlock
 * and wear state afresh. Buying branches on the purchase type. A cash costume goes through
 * IAPManager, with this panel as the IAPOrder that receives GetResult. An asset costume asks for
 * confirmation, then checks and spends the asset. Both paths end in UnlockSelectedCostume, which
 * saves the unlock and redraws.
 */
using System.Collections.Generic;
using SYTENEX.Data;
using SYTENEX.Data.Character;
using SYTENEX.Data.Shop;
using SYTENEX.Services;
using SYTENEX.UI;
using UnityEngine;
using UnityEngine.UI;

namespace SYTENEX.Entry.Character
{
    /// <summary>
    /// Costume panel of the character screen (prefab "Prefab/UI/CostumeCharacterUI"): a button per
    /// costume of the selected hero, locked until bought, and the selected costume's name, bonus and
    /// price. A costume is bought the way a shop slot sells, and equipped once owned.
    /// </summary>
    public class SkinCharacterUI : MonoBehaviour, IAPOrder
    {
        /// <summary>
        /// Button i stands for listCostumes[i]; Awake gives every button the same handler, which
        /// uses the index it receives to pick from that list.
        /// </summary>
        [SerializeField] private BtnSelectWeaponType[] listBtnSelectCostume;
        /// <summary>
        /// Shared by all buttons; each button's EnableHighlight gets it along with whether that
        /// button holds the selected costume.
        /// </summary>
        [SerializeField] private RectTransform highlight;
        [SerializeField] private Image costumeImage;
        [SerializeField] private Text txtCostumeName;
        [SerializeField] private Text txtBonus;
        [SerializeField] private GameObject btnEquip;
        [SerializeField] private GameObject equipedMark;
        [SerializeField] private GameObject btnBuy;
        [SerializeField] private AssetSlotView exchangeAssetView;
        [SerializeField] private Text txtPriceContent;

        private int selectedHeroId;
        /// <summary>
        /// Reloaded on each OnEnable, so the list follows the hero selected at that time.
        /// </summary>
        private List<SkinCharacterConfig> listCostumes;
        /// <summary>
        /// Set from the worn costume id on enable and from listCostumes on a click; the highlight
        /// compares it with == against the list entries.
        /// </summary>
        private SkinCharacterConfig selectedCostume;

        void Awake()
        {
            foreach (var btn in listBtnSelectCostume)
            {
                btn.SetListener(OnSelectCostumeIndex);
            }
        }

        private void OnEnable()
        {
            // Opens on the costume the hero wears.
            var heroDataManager = DataManager.Instance.HeroDataManager;
            selectedHeroId = heroDataManager.GetSelectedHero();
            listCostumes = ScriptableObjectData.SkinCharacterCollection.GetHeroCostumeCollection(selectedHeroId);
            selectedCostume = ScriptableObjectData.SkinCharacterCollection.GetSkinConfigById(selectedHeroId, heroDataManager.GetSelectedCostumeId(selectedHeroId));
            ShowSelectedCostumeInfo();
        }

        private void OnSelectCostumeIndex(int costumeIndex)
        {
            // The index must lie within listCostumes.
            selectedCostume = listCostumes[costumeIndex];
            ShowSelectedCostumeInfo();
        }

        private void ShowSelectedCostumeInfo()
        {
            var skinDataManager = DataManager.Instance.SkinCharDataManager;
            // The buttons follow the collection's order, one per costume of the hero.
            for (int i = 0; i < listBtnSelectCostume.Length; i++)
            {
                // Every button reads listCostumes[i], so the hero needs at least as many costumes
                // as there are buttons, or the list indexer throws.
                listBtnSelectCostume[i].SetIcon(listCostumes[i].SmallIcon);
                listBtnSelectCostume[i].EnableLock(!skinDataManager.IsCostumeUnlocked(selectedHeroId, listCostumes[i].SkinId));
                listBtnSelectCostume[i].EnableHighlight(listCostumes[i] == selectedCostume, highlight);
            }

            costumeImage.sprite = selectedCostume.LargeIcon;
            txtCostumeName.text = selectedCostume.SkinName;
            // One line per bonus, for example "Attack +10%".
            txtBonus.text = string.Join("\n", selectedCostume.ListBonusStatByRatio.ConvertAll(bonus => HeroPropertyConfig.GetPropertyShowName(bonus.stat) + " +" + bonus.ToString()));

            // The equip button needs the costume unlocked and not worn. The buy button shows
            // whenever the costume is locked, and the equipped mark whenever it is worn.
            bool unlocked = skinDataManager.IsCostumeUnlocked(selectedHeroId, selectedCostume.SkinId);
            bool equiped = selectedCostume.SkinId == DataManager.Instance.HeroDataManager.GetSelectedCostumeId(selectedHeroId);
            equipedMark.SetActive(equiped);
            btnEquip.SetActive(unlocked && !equiped);
            btnBuy.SetActive(!unlocked);
            // Price views are updated only for a locked costume; for an owned one they keep
            // whatever was set last.
            if (!unlocked)
            {
                // The asset price shows on its slot, a cash price as the fixed text.
                bool isExchange = selectedCostume.PurchaseType == PurchaseType.AssetExchange;
                exchangeAssetView.SetActive(isExchange);
                if (isExchange)
                {
                    exchangeAssetView.ShowAssetIcon(selectedCostume.AssetExchange, false);
                }
                // Cleared for an asset price so cash text from an earlier costume does not remain.
                txtPriceContent.text = isExchange ? string.Empty : selectedCostume.FixedPriceContent;
            }
        }

        public void BuyCostume()
        {
            // Any other purchase type does nothing.
            if (selectedCostume.PurchaseType == PurchaseType.Cash)
            {
                IAPManager.Instance.BuyProduct(selectedCostume.IapProductKey, this);
            }
            else if (selectedCostume.PurchaseType == PurchaseType.AssetExchange)
            {
                // Nothing is checked or spent until the player confirms, which calls
                // OnExchangeConfirmed.
                ScreenCover.ShowConfirm("Confirm Purchase", "Do you want to purchase this?", OnExchangeConfirmed, null);
            }
        }

        /// <summary>
        /// IAP callback; any result other than Success counts as failure.
        /// </summary>
        public void GetResult(IAPResult result)
        {
            if (result == IAPResult.Success)
            {
                UnlockSelectedCostume();
            }
            else
            {
                ScreenCover.ShowToast("Failed to purchase package!");
            }
        }

        private void OnExchangeConfirmed()
        {
            // The check comes before the spend, so a failed check leaves resources untouched.
            if (DataManager.Instance.PlayerResourceManager.IsAssetAvailable(selectedCostume.AssetExchange, true))
            {
                DataManager.Instance.PlayerResourceManager.ConsumeAsset(selectedCostume.AssetExchange);
                UnlockSelectedCostume();
            }
            else
            {
                ScreenCover.ShowToast("Not enough resource!");
            }
        }

        private void UnlockSelectedCostume()
        {
            // The unlock is saved before the redraw, so the redraw swaps the buy button for the
            // equip button.
            DataManager.Instance.SkinCharDataManager.UnlockCostume(selectedHeroId, selectedCostume.SkinId);
            ShowSelectedCostumeInfo();
            ScreenCover.ShowToast("Purchase succeceed!");
        }

        public void EquipCostume()
        {
            // The redraw reads the worn costume id back from HeroDataManager to set the mark and
            // the equip button.
            DataManager.Instance.HeroDataManager.EquipCostume(selectedHeroId, selectedCostume.SkinId);
            ShowSelectedCostumeInfo();
            ScreenCover.ShowToast("Costume equiped");
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }
    }
}
