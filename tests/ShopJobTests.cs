/*
 * Drives the main-menu shop screens as a player would. It builds the Main scene's EntryController
 * hierarchy and the shop panels from bare GameObjects, wires their serialized fields by name
 * through Set, then presses buttons and checks currencies, toasts and which panels are shown. Gems
 * and gold are read through MenuUi, and purchases go through AppStore, where PayNextPurchase makes
 * the next one succeed. Covers are read from the screen cover made for each test. The tests cover
 * the shop opened from the top bar and closed by back, gem-for-gold exchange packs, the sale
 * banner's slide into the subscription panel, and a subscription's daily claims and reset after
 * the last day.
 */
using System.Collections.Generic;
using GameEvent;
using Purchasing;
using SYTENEX.Data;
using SYTENEX.Data.Shop;
using SYTENEX.Entry;
using SYTENEX.Entry.Character;
using SYTENEX.Entry.Inventory;
using SYTENEX.Entry.Story;
using SYTENEX.Entry.Tower;
using SYTENEX.Entry.View;
using SYTENEX.UI;
using SYTENEX.UI.Shop;
using UI.ScreenCover;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CombatFixtures;

public class ShopJobTests : EngineTest
{
    public ShopJobTests()
    {
        // xUnit builds a new instance for each test, so every test gets a fresh asset slot prefab
        // and screen cover before its panels are made.
        MenuUi.GiveAssetSlotPrefab();
        MenuUi.MakeScreenCover();
    }

    /// <summary>
    /// The menu root as the Main scene holds it: EntryController on a canvas with its main menu,
    /// top bar and the given panels.
    /// </summary>
    private static MainMenuController MakeMenu(ShopPanel shop = null, SubscribeIapPanel subscribe = null,
        InventoryPanelController inventory = null)
    {
        var root = new GameObject("EntryController");
        // The root stays inactive while fields are set, so its components' Awake and OnEnable only
        // run once all wiring is in place, when it is activated at the end.
        root.SetActive(false);
        root.AddComponent<Canvas>();
        var entry = root.AddComponent<EntryController>();
        var main = MenuUi.Ui<MainMenuController>(root, "MainMenu");
        Set(main, "subscribeIapPanel", subscribe);
        // The mode panels, hidden.
        Set(main, "inventoryPanelController", inventory ?? MenuUi.Inactive<InventoryPanelController>("Inventory"));
        Set(main, "storyModeController", MenuUi.Inactive<StoryModeController>("Story"));
        Set(main, "towerModeController", MenuUi.Inactive<TowerModeController>("Tower"));
        Set(main, "characterPanelController", MenuUi.Inactive<CharacterPanelController>("Character"));
        Set(entry, "mainController", main);
        Set(entry, "shopPanel", shop);
        Set(entry, "entryTopBar", MenuUi.Ui<EntryTopBarController>(root, "TopBar"));
        // ModePanel is static and is reset here, so a mode left by an earlier test does not carry
        // over.
        MainMenuController.ModePanel = ModePanel.None;
        root.SetActive(true);
        return main;
    }

    private static ShopPanel MakeShopPanel()
    {
        // Holds the highlight, both tab buttons, both tab contents and the remove-ads button as
        // children, and is returned inactive for the menu to open.
        var shop = MenuUi.Inactive<ShopPanel>("ShopPanel");
        GameObject go = shop.gameObject;
        Set(shop, "hightLight", MenuUi.Ui<RectTransform>(go, "HighLight"));
        Set(shop, "btnGemTab", MenuUi.Ui<RectTransform>(go, "BtnGemTab"));
        Set(shop, "btnGoldTab", MenuUi.Ui<RectTransform>(go, "BtnGoldTab"));
        Set(shop, "gemTab", MenuUi.Ui<RectTransform>(go, "GemTab").gameObject);
        Set(shop, "goldTab", MenuUi.Ui<RectTransform>(go, "GoldTab").gameObject);
        Set(shop, "btnRemoveAds", MenuUi.Ui<RectTransform>(go, "BtnRemoveAds").gameObject);
        return shop;
    }

    private static ShopSlotItem MakeSlotItem(PurchaseType purchaseType, AssetStruct gain, int origin, int bonus,
        AssetStruct exchange = null)
    {
        // A fresh config per slot: gain is the asset granted, origin and bonus the amounts shown
        // and granted, and exchange the cost of AssetExchange packs, which defaults to a gold
        // struct when none is given.
        var config = ScriptableObject.CreateInstance<ShopSlotItemConfig>();
        Set(config, "purchaseType", purchaseType);
        Set(config, "iapProductId", "gem_pack_small");
        Set(config, "fixedPriceContent", "$0.99");
        // The currency label follows gain's id, so gem packs read "Gems".
        Set(config, "ingameCurrency", gain.AssetId == ResourceConfig.GEM_ID ? "Gems" : "Gold");
        Set(config, "assetAgain", gain);
        Set(config, "originValue", origin);
        Set(config, "bonusValue", bonus);
        Set(config, "assetExchange", exchange ?? new AssetStruct(AssetType.Asset, ResourceConfig.GOLD_ID));

        var item = MenuUi.Inactive<ShopSlotItem>("ShopSlotItem");
        GameObject go = item.gameObject;
        Set(item, "slotConfig", config);
        Set(item, "txtValueContent", MenuUi.Ui<Text>(go, "Value"));
        Set(item, "txtPriceContent", MenuUi.Ui<Text>(go, "Price"));
        Set(item, "txtBonus", MenuUi.Ui<Text>(go, "Bonus"));
        Set(item, "imgPack", MenuUi.Ui<Image>(go, "Pack"));
        Set(item, "exchangeAssetView", MenuUi.AssetSlot(go, "ExchangeAsset"));
        // Activated only after every field is set, so the slot fills its texts from the config.
        go.SetActive(true);
        return item;
    }

    private static SubscribeIapPanel MakeSubscribePanel()
    {
        var panel = MenuUi.Inactive<SubscribeIapPanel>("SubscribeIapPanel");
        GameObject go = panel.gameObject;
        // Field names double as child names, so each text and rect is found under its own field's
        // name.
        foreach (string text in new[] { "txtSubscribeItemName", "txtSubscribePackageContent", "txtDayProgress", "txtTimerNextDay" })
        {
            Set(panel, text, MenuUi.Ui<Text>(go, text));
        }
        foreach (string rect in new[] { "itemsAnchor", "claimedProgress", "availableProgress" })
        {
            Set(panel, rect, MenuUi.Ui<RectTransform>(go, rect));
        }
        Set(panel, "btnPurchase", MenuUi.Ui<RectTransform>(go, "BtnPurchase").gameObject);
        Set(panel, "btnClaim", MenuUi.Ui<RectTransform>(go, "BtnClaim").gameObject);
        return panel;
    }

    [Fact]
    public void CurrencyButtonOpensTheShopWhereOnlyAPaidPackGrantsGemsAndBackRestoresTheMode()
    {
        ShopPanel shop = MakeShopPanel();
        var inventory = MenuUi.Inactive<InventoryPanelController>("InventoryPanel");
        Set(inventory, "layout", MenuUi.Ui<RectTransform>(inventory.gameObject, "Layout"));
        MainMenuController menu = MakeMenu(shop, inventory: inventory);
        // Inventory is the active mode before the shop opens, and the back press must restore it.
        menu.SelectModePanel((int)ModePanel.Inventory);

        // The gem counter's buy button.
        Get<EntryTopBarController>(EntryController.Instance, "entryTopBar").OnBuyAsset(ResourceConfig.GEM_ID);

        // The shop replaces the inventory mode and opens on the gem tab because the gem counter
        // was pressed; the highlight moves under the gem tab button.
        Assert.True(shop.gameObject.activeSelf);
        Assert.False(inventory.gameObject.activeSelf);
        Assert.True(Shown(shop, "gemTab"));
        Assert.False(Shown(shop, "goldTab"));
        Assert.True(Shown(shop, "btnRemoveAds"));
        Assert.Same(Get<RectTransform>(shop, "btnGemTab"), Get<RectTransform>(shop, "hightLight").parent);

        ShopSlotItem pack = MakeSlotItem(PurchaseType.Cash, new AssetStruct(AssetType.Asset, ResourceConfig.GEM_ID), 100, 20);
        // The label is origin + bonus followed by the currency name.
        Assert.Equal("100 + 20 Gems", TextOf(pack, "txtValueContent"));
        // The store stand-in knows no localized price.
        Assert.Equal("Buy $0.99", TextOf(pack, "txtPriceContent"));
        // Cash packs hide the exchange cost view.
        Assert.False(Get<AssetSlotView>(pack, "exchangeAssetView").gameObject.activeSelf);
        int gems = MenuUi.Gems;

        pack.BuyItem();
        // Unpaid: gems are unchanged and the failure toast shows.
        Assert.Equal(gems, MenuUi.Gems);
        Assert.Equal("Failed to purchase package!", MenuUi.Toast());

        AppStore.PayNextPurchase();
        pack.BuyItem();
        // Paid: 100 + 20 = 120 gems, bonus included.
        Assert.Equal(gems + 120, MenuUi.Gems);
        Assert.Equal("Purchase succecced!", MenuUi.Toast());

        // Back closes the shop and shows the inventory again.
        ApplicationHandler.InvokeBack();
        Assert.False(shop.gameObject.activeSelf);
        Assert.True(inventory.gameObject.activeSelf);
        // A further second of frames must also run without an exception.
        Host.Run(1f);
        AssertNoException();
    }

    [Fact]
    public void ExchangePackTradesOnlyAfterConfirmAndOnlyWhenTheCostIsHeld()
    {
        var cost = new AssetStruct(AssetType.Asset, ResourceConfig.GEM_ID, 30);
        // 1000 gold with no bonus, for 30 gems.
        ShopSlotItem pack = MakeSlotItem(PurchaseType.AssetExchange, new AssetStruct(AssetType.Asset, ResourceConfig.GOLD_ID), 1000, 0, cost);
        var warnings = new List<AssetInvaidWarning>();
        EventDispatcher.Instance.AddListener<AssetInvaidWarning>(warnings.Add);
        ConfirmCover confirm = MenuUi.Cover<ConfirmCover>();
        AssetSlotView costView = Get<AssetSlotView>(pack, "exchangeAssetView");
        Assert.Equal("1000 Gold", TextOf(pack, "txtValueContent"));
        // Exchange packs show no price text; the cost sits in the exchange view as 30.
        Assert.Equal(string.Empty, TextOf(pack, "txtPriceContent"));
        Assert.True(costView.gameObject.activeSelf);
        Assert.Equal("30", MenuUi.Amount(costView));
        int gold = MenuUi.Gold;
        int gems = MenuUi.Gems;
        // Enough gems for one trade but not two, which the third purchase relies on.
        Assert.True(gems >= 30 && gems < 60);

        pack.BuyItem();
        // BuyItem only opens the confirm cover; nothing is traded yet.
        Assert.True(confirm.gameObject.activeSelf);
        confirm.OnDecline();
        // Declining leaves both currencies as they were.
        Assert.Equal((gold, gems), (MenuUi.Gold, MenuUi.Gems));

        pack.BuyItem();
        confirm.OnAccept();
        // Accepting gives +1000 gold for -30 gems.
        Assert.Equal((gold + 1000, gems - 30), (MenuUi.Gold, MenuUi.Gems));
        Assert.Equal("Purchase succeceed!", MenuUi.Toast());
        // A successful trade raises no AssetInvaidWarning.
        Assert.Empty(warnings);

        // Fewer gems than the price now: nothing is traded.
        pack.BuyItem();
        confirm.OnAccept();
        Assert.Equal((gold + 1000, gems - 30), (MenuUi.Gold, MenuUi.Gems));
        Assert.Equal("Not enough resource!", MenuUi.Toast());
        // The shortfall dispatches exactly one warning.
        Assert.Single(warnings);
        AssertNoException();
    }

    [Fact]
    public void SaleBannerOpensTheStonePackWhoseGiftIsFreeAndWhoseDailyBundleNeedsAPaidPurchase()
    {
        SubscribeIapPanel panel = MakeSubscribePanel();
        MakeMenu(subscribe: panel);
        var banner = MenuUi.Inactive<SalePackageBannerController>("SaleBanner");
        Set(banner, "txtPackName", MenuUi.Ui<Text>(banner.gameObject, "PackName"));
        Set(banner, "pack1Rect", MenuUi.Ui<RectTransform>(banner.gameObject, "Pack1"));
        Set(banner, "pack2Rect", MenuUi.Ui<RectTransform>(banner.gameObject, "Pack2"));
        banner.gameObject.SetActive(true);
        // One frame lets the banner show its first pack name.
        Host.Step(0.02f);
        Assert.Equal("BRAVE SANTA", TextOf(banner, "txtPackName"));

        banner.ShowNextPack();
        Assert.Equal("STONE PACKAGE", TextOf(banner, "txtPackName"));
        // A tap during the slide is ignored.
        banner.OpenCurrentPackIndex();
        Assert.False(panel.gameObject.activeSelf);
        Host.Run(0.5f);
        // Half a second of frames ends the slide, leaving the second pack at x 0 to three decimal
        // places.
        Assert.Equal(0f, Get<RectTransform>(banner, "pack2Rect").localPosition.x, 3);

        // After the slide the tap opens the subscription panel on Daily Stones.
        banner.OpenCurrentPackIndex();
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("Daily Stones", TextOf(panel, "txtSubscribeItemName"));
        // The package is not bought yet, so claim is offered and purchase hidden: the gift is
        // free.
        Assert.True(Shown(panel, "btnClaim"));
        Assert.False(Shown(panel, "btnPurchase"));
        int gems = MenuUi.Gems;
        panel.ClaimDayItems();
        // The gift gives 5 gems, shows one claimed amount, and closes the panel.
        Assert.Equal(gems + 5, MenuUi.Gems);
        Assert.Equal(new[] { "5" }, MenuUi.ClaimedAmounts());
        Assert.False(panel.gameObject.activeSelf);

        banner.OpenCurrentPackIndex();
        // With the gift taken, purchase replaces claim.
        Assert.True(Shown(panel, "btnPurchase"));
        Assert.False(Shown(panel, "btnClaim"));
        panel.Purchase();
        Assert.Equal("Purchase failed!", MenuUi.Toast());
        Assert.Equal(gems + 5, MenuUi.Gems);
        // The failed purchase leaves dailystones7 unpurchased and gems unchanged.
        Assert.False(DataManager.Instance.SubscribeIAPDataManager.GetSubscribeIapItem("dailystones7").IsPurchased);

        AppStore.PayNextPurchase();
        panel.Purchase();
        // The purchase claims the first day's bundle at once.
        Assert.Equal(gems + 15, MenuUi.Gems);
        Assert.False(panel.gameObject.activeSelf);

        banner.OpenCurrentPackIndex();
        Assert.False(Shown(panel, "btnClaim"));
        // Day 1/7 after the automatic claim, so claim stays hidden until the next day.
        Assert.Equal("Day 1/7", TextOf(panel, "txtDayProgress"));
        // One frame lets the countdown text update.
        Host.Step(0.02f);
        Assert.Contains("until the next day", TextOf(panel, "txtTimerNextDay"));
        AssertNoException();
    }

    [Fact]
    public void SubscriptionPaysOneBundleADayAndResetsAfterTheLastDay()
    {
        SubscribeIapPanel panel = MakeSubscribePanel();
        SubscribeIAPDataManager packs = DataManager.Instance.SubscribeIAPDataManager;
        const string pack = "christmas2018";

        // A package that was not unlocked is refused: the panel stays closed and a notify cover
        // says so.
        panel.OpenSubscribePackage("newyear2019");
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal("Subscribe package is not available", MenuUi.Content<NotifyCover>());

        // A bought package that was claimed on six days, the last one yesterday.
        packs.UnlockSubscribeItem(pack);
        packs.PurchaseSubscribeItem(pack);
        // One claim per day from six days ago to yesterday, so today is the seventh and last day.
        for (int day = 6; day >= 1; day--)
        {
            packs.ClaimSubscribeItemAOnDay(pack, System.DateTime.Now.AddDays(-day));
        }
        panel.OpenSubscribePackage(pack);
        Assert.True(Shown(panel, "btnClaim"));
        Assert.Equal("Day 6/7", TextOf(panel, "txtDayProgress"));
        Assert.Equal("Available to accquire", TextOf(panel, "txtTimerNextDay"));

        int gold = MenuUi.Gold;
        // The last day pays 500 gold and resets the package: IsPurchased turns false while
        // IsUnlocked stays true.
        panel.ClaimDayItems();
        Assert.Equal(gold + 500, MenuUi.Gold);
        SubscribeIAPItem state = packs.GetSubscribeIapItem(pack);
        Assert.True(state.IsUnlocked);
        Assert.False(state.IsPurchased);

        // Reset: the package must be bought again; claiming pays nothing.
        panel.OpenSubscribePackage(pack);
        Assert.True(Shown(panel, "btnPurchase"));
        Assert.False(Shown(panel, "btnClaim"));
        // The purchase button charges this package's product.
        panel.Purchase();
        // Host.Log records the product charged, so the charge is shown to name christmas2018.
        Assert.Contains("AppStore purchase christmas2018: unpaid", Host.Log);
        // After the reset, claiming pays nothing and shows the notify text instead.
        panel.ClaimDayItems();
        Assert.Equal(gold + 500, MenuUi.Gold);
        Assert.Equal("You need to purchase to unlock this package!", MenuUi.Content<NotifyCover>());
        AssertNoException();
    }
}
