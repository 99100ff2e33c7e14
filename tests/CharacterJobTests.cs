using System;
using System.Collections.Generic;
using System.Reflection;
using Purchasing;
using SYTENEX.Combat;
using SYTENEX.Data;
using SYTENEX.Data.Character;
using SYTENEX.Data.Quest;
using SYTENEX.Entry.Character;
using SYTENEX.Gameplay;
using SYTENEX.UI;
using UI.ScreenCover;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CombatFixtures;

/// <summary>
/// The character screen (J10-J13): weapon type select, equip and unlock, weapon upgrade, hero stats
/// and property levels, costumes. The panels are built as their prefabs would hold them (see Wire),
/// and the tests press the buttons by calling the handlers the buttons are wired to.
/// </summary>
public class CharacterJobTests : EngineTest
{
    private static DataManager Data => DataManager.Instance;

    private static string Toast => MenuUi.Toast();

    private static ConfirmCover Confirm => MenuUi.Cover<ConfirmCover>();

    private static NotifyCover Notify => MenuUi.Cover<NotifyCover>();

    private static BtnSelectWeaponType TypeButton(WeaponUpgrade panel, int index) =>
        Get<BtnSelectWeaponType[]>(panel, "listBtnSelectWeaponType")[index];

    /// <summary>
    /// A weapon type counts as locked while its button shows the "locker" child.
    /// </summary>
    private static bool Locked(WeaponUpgrade panel, int index) => Shown(TypeButton(panel, index), "locker");

    [Fact]
    public void WeaponTab_SelectUnlockByPriceAndEquip()
    {
        MenuUi.MakeScreenCover();
        StartAnalytics();
        CharacterPanelController screen = MakeCharacterScreen(out WeaponUpgrade panel);
        Toggle[] tabs = Get<Toggle[]>(screen, "allToggle");
        // The stats tab starts on (see MakeCharacterScreen), so it is switched off before the
        // weapon tab is switched on. OnSelectPanel then shows the weapon panel and hides the stats
        // panel, as the asserts below check.
        tabs[0].isOn = false;
        tabs[1].isOn = true;
        screen.OnSelectPanel();

        Assert.True(panel.gameObject.activeSelf);
        Assert.False(screen.BaseStatUpgrade.gameObject.activeSelf);
        WeaponConfig sword = ScriptableObjectData.WeaponCollection.GetWeaponConfig(WeaponType.Sword, 0);
        WeaponConfig spear = ScriptableObjectData.WeaponCollection.GetWeaponConfig(WeaponType.Spear, 0);
        Assert.Equal(sword.WeaponName, TextOf(panel, "txtWeaponName"));
        // At the start, the Sword (button 0) is equipped and unlocked, and the Spear (button 1) is
        // locked.
        Assert.True(Shown(panel, "equipedMark"));
        Assert.False(Locked(panel, 0));
        Assert.True(Locked(panel, 1));

        // The Spear tab shows its price; with nothing to pay the confirmed purchase fails.
        Hold(spear.UnlockPrice, 0);
        TypeButton(panel, 1).SelectWeaponIndex();
        Assert.Equal(spear.WeaponName, TextOf(panel, "txtWeaponName"));
        Assert.Equal(ScriptableObjectData.WeaponCollection.GetWeaponTypeConfig(WeaponType.Spear).SkillName,
            TextOf(Get<WeaponSkillInfoPanel>(panel, "weaponSkillInfoPanel"), "txtSkillName"));
        Assert.True(Shown(panel, "btnUnlock"));
        Assert.False(Shown(panel, "btnEquip"));
        // N0 formats with group separators in the current culture, e.g. 1500 gives "1,500" in
        // English.
        Assert.Equal(spear.UnlockPrice.Value.ToString("N0"), TextOf(Get<AssetSlotView>(panel, "unlockPrice"), "assetValue"));
        panel.UnlockWeapon();
        // Nothing is spent until the confirm cover is accepted.
        Confirm.OnAccept();
        Assert.Equal("Unlock failed. Not enough resources!", Toast);
        Assert.False(Data.WeaponDataManager.IsWeaponAvailable(WeaponType.Spear, 0));

        // Paid: the price is spent, the Spear unlocked, equipped and saved.
        Hold(spear.UnlockPrice, spear.UnlockPrice.Value + 7);
        panel.UnlockWeapon();
        Confirm.OnAccept();
        Assert.Equal(7, Data.PlayerResourceManager.GetAsset(spear.UnlockPrice.AssetType, spear.UnlockPrice.AssetId));
        Assert.False(Locked(panel, 1));
        Assert.True(Shown(panel, "equipedMark"));
        Assert.False(Shown(panel, "btnUnlock"));
        // The analytics line is logged only because StartAnalytics ran above.
        Assert.Contains("FirebaseAnalytics.LogEvent UnlockSpear", Host.Log);
        // Fresh managers load what was saved, so these checks cover persistence, not only the
        // in-memory state.
        WeaponDataManager savedWeapons = new WeaponDataManager();
        savedWeapons.LoadData();
        Assert.True(savedWeapons.IsWeaponAvailable(WeaponType.Spear, 0));
        HeroDataManager savedHero = new HeroDataManager();
        savedHero.LoadData();
        Assert.Equal(WeaponType.Spear, savedHero.GetSelectedWeaponType(0));

        // Back to the Sword: the equip button takes it.
        TypeButton(panel, 0).SelectWeaponIndex();
        Assert.True(Shown(panel, "btnEquip"));
        panel.EquipWeapon();
        Assert.Equal("Weapon equiped", Toast);
        Assert.True(Shown(panel, "equipedMark"));
        savedHero.LoadData();
        Assert.Equal(WeaponType.Sword, savedHero.GetSelectedWeaponType(0));
        AssertNoException();
    }

    [Fact]
    public void Spear_UnlocksFreeOnSelectOnceChapter1Has36Stars()
    {
        MenuUi.MakeScreenCover();
        // Stages 1-11 at 3 stars each make 33 stars in chapter 1, three short of 36.
        for (int stage = 1; stage <= 11; stage++)
        {
            Data.StoryDataManager.RecordStagePoint(1, stage, 3);
        }
        WeaponUpgrade panel = MakeWeaponPanel(null);
        panel.gameObject.SetActive(true);

        // 33 stars: still locked, and asking with the popup says what is missing.
        TypeButton(panel, 1).SelectWeaponIndex();
        Assert.False(Data.WeaponDataManager.IsWeaponAvailable(WeaponType.Spear, 0));
        Assert.False(Data.WeaponDataManager.IsWeaponTypeUnlocked(WeaponType.Spear, true));
        Assert.Equal("Get enough 36 stars in chapter I to unlock.", TextOf(Notify, "txtContent"));

        // 36 stars: selecting the Spear unlocks it for free, without equipping it.
        Data.StoryDataManager.RecordStagePoint(1, 12, 3);
        // Going to the Sword and back makes the Spear selection run again, now with 36 stars.
        TypeButton(panel, 0).SelectWeaponIndex();
        TypeButton(panel, 1).SelectWeaponIndex();
        Assert.True(Data.WeaponDataManager.IsWeaponAvailable(WeaponType.Spear, 0));
        Assert.Equal("Congratulation!", TextOf(Notify, "txtTittle"));
        Assert.False(Locked(panel, 1));
        Assert.True(Shown(panel, "btnEquip"));
        // A free unlock leaves the Sword equipped.
        Assert.Equal(WeaponType.Sword, Data.HeroDataManager.GetSelectedWeaponType(0));
        AssertNoException();
    }

    [Fact]
    public void WeaponTab_TypeButtonsFollowTheHerosUsableTypes()
    {
        MenuUi.MakeScreenCover();
        HeroConfig hero = ScriptableObjectData.GetHeroConfig(0);
        // The hero config is shared by every test, so its list is put back in the finally block.
        List<WeaponType> usable = Get<List<WeaponType>>(hero, "usableWeaponTypes");
        try
        {
            // The Spear listed first: the equipped Sword is the second button, and is highlighted.
            Set(hero, "usableWeaponTypes", new List<WeaponType> { WeaponType.Spear, WeaponType.Sword });
            WeaponUpgrade panel = MakeWeaponPanel(null);
            panel.gameObject.SetActive(true);
            // The highlight is reparented under the selected button, so its parent shows which
            // button is selected.
            Assert.Same(TypeButton(panel, 1).transform, Get<RectTransform>(panel, "highlight").parent);
            Assert.True(Locked(panel, 0));

            // One usable type for two buttons: the screen still opens on the Sword.
            Set(hero, "usableWeaponTypes", new List<WeaponType> { WeaponType.Sword });
            panel = MakeWeaponPanel(null);
            panel.gameObject.SetActive(true);
            Assert.Same(TypeButton(panel, 0).transform, Get<RectTransform>(panel, "highlight").parent);
            Assert.True(Shown(panel, "equipedMark"));
        }
        finally
        {
            Set(hero, "usableWeaponTypes", usable);
        }
        AssertNoException();
    }

    [Fact]
    public void WeaponUpgrade_LevelUpSpendsMaterialsOnlyWhenAllAreHeld()
    {
        MenuUi.MakeScreenCover();
        WeaponUpgrade panel = MakeWeaponPanel(null);
        panel.gameObject.SetActive(true);
        BtnUpgradeStat button = Get<BtnUpgradeStat>(panel, "btnUpgradeStat");
        // The materials for level 0 at star 0.
        List<AssetStruct> cost = ScriptableObjectData.WeaponUpgradeResourceConfig.GetUpgradeMatterial(0, 0);
        Assert.NotEmpty(cost);
        Assert.Equal("UPGRADE", TextOf(button, "txtContent"));

        // One unit short of the last material: nothing is spent.
        for (int i = 0; i < cost.Count; i++)
        {
            // Every material is held in full except the last, which is held one unit short.
            Hold(cost[i], cost[i].Value - (i == cost.Count - 1 ? 1 : 0));
        }
        button.OnUpgradeClicked();
        Assert.Equal("Upgrade failed. Not enough resources!", Toast);
        Assert.Equal(0, Data.WeaponDataManager.GetWeapon(WeaponType.Sword).Level);
        // The first material is untouched; when it is the only material, it is the one held short,
        // hence the -1.
        Assert.Equal(cost[0].Value - (cost.Count == 1 ? 1 : 0), Held(cost[0]));

        // Topping up the last material makes every holding exactly the cost, so after the upgrade
        // each holding is 0.
        Hold(cost[cost.Count - 1], cost[cost.Count - 1].Value);
        button.OnUpgradeClicked();
        Assert.Equal("Upgrade Success!!", Toast);
        foreach (AssetStruct asset in cost)
        {
            Assert.Equal(0, Held(asset));
        }
        WeaponDataManager saved = new WeaponDataManager();
        saved.LoadData();
        Assert.Equal(1, saved.GetWeapon(WeaponType.Sword).Level);
        Assert.Equal("+1", TextOf(panel, "txtWeaponLevelBefore"));
        Assert.Equal("+2", TextOf(panel, "txtWeaponLevelAfter"));
        WeaponConfig sword = ScriptableObjectData.WeaponCollection.GetWeaponConfig(WeaponType.Sword, 0);
        // Example: attack 12 now and 15 next reads "<color=orange>15</color>
        // <color=green>(+3)</color>".
        int now = (int)sword.GetPropertyStatByLevel(BaseStatProperty.Attack, 1, 0);
        int next = (int)sword.GetPropertyStatByLevel(BaseStatProperty.Attack, 2, 0);
        StatWeaponDisplayComponent damage = Get<StatWeaponDisplayComponent>(panel, "weaponDmgDisplay");
        Assert.Equal(now.ToString(), TextOf(damage, "statBeforeTxt"));
        Assert.Equal($"<color=orange>{next}</color> <color=green>(+{next - now})</color>", TextOf(damage, "statAfterTxt"));
        AssertNoException();
    }

    [Fact]
    public void WeaponUpgrade_Level20RaisesStarAndStar4Level20IsMax()
    {
        MenuUi.MakeScreenCover();
        WeaponUpgrade panel = MakeWeaponPanel(null);
        panel.gameObject.SetActive(true);
        BtnUpgradeStat button = Get<BtnUpgradeStat>(panel, "btnUpgradeStat");
        WeaponUpgradeResourceConfig costs = ScriptableObjectData.WeaponUpgradeResourceConfig;
        // Twenty paid clicks take the level from 0 to 20. Each click's materials are held just
        // before it.
        for (int level = 0; level < 20; level++)
        {
            costs.GetUpgradeMatterial(level, 0).ForEach(asset => Hold(asset, asset.Value));
            button.OnUpgradeClicked();
        }
        Assert.Equal(20, Data.WeaponDataManager.GetWeapon(WeaponType.Sword).Level);
        Assert.Equal("RAISE UP", TextOf(button, "txtContent"));
        // At level 20 the after label shows the level the raise restarts at.
        Assert.Equal("+1", TextOf(panel, "txtWeaponLevelAfter"));

        // At level 20 the click raises the star with the star materials and starts over at level 1,
        // with more attack than before.
        float attack = Data.WeaponDataManager.GetPropStat(BaseStatProperty.Attack, WeaponType.Sword);
        costs.GetUpStarMatterial(0).ForEach(asset => Hold(asset, asset.Value));
        button.OnUpgradeClicked();
        Assert.Equal("Raise Success!!", Toast);
        Assert.True(Data.WeaponDataManager.GetPropStat(BaseStatProperty.Attack, WeaponType.Sword) > attack);
        Weapon weapon = Data.WeaponDataManager.GetWeapon(WeaponType.Sword);
        Assert.Equal((1, 1), (weapon.Star, weapon.Level));
        costs.GetUpStarMatterial(0).ForEach(asset => Assert.Equal(0, Held(asset)));

        // Star 4 at level 20 is the top: the button shows MAX and a click spends nothing. The data
        // caps hold too: the fourth star raise from star 1 and a level past 20 change nothing.
        for (int raise = 0; raise < 4; raise++)
        {
            Data.WeaponDataManager.UpgradeStar(WeaponType.Sword);
        }
        // From level 1, eighteen data level-ups reach 19. The paid click below, with the level-19,
        // star-4 materials, makes it 20.
        for (int level = 1; level < 19; level++)
        {
            Data.WeaponDataManager.UpgradeLevel(WeaponType.Sword);
        }
        costs.GetUpgradeMatterial(19, 4).ForEach(asset => Hold(asset, asset.Value));
        button.OnUpgradeClicked();
        weapon = Data.WeaponDataManager.GetWeapon(WeaponType.Sword);
        Assert.Equal((4, 20), (weapon.Star, weapon.Level));
        Assert.Equal("MAX", TextOf(button, "txtContent"));
        costs.GetUpStarMatterial(4).ForEach(asset => Hold(asset, asset.Value));
        button.OnUpgradeClicked();
        // Unchanged holdings show that the MAX click spent nothing.
        costs.GetUpStarMatterial(4).ForEach(asset => Assert.Equal(asset.Value, Held(asset)));
        Data.WeaponDataManager.UpgradeLevel(WeaponType.Sword);
        weapon = Data.WeaponDataManager.GetWeapon(WeaponType.Sword);
        Assert.Equal((4, 20), (weapon.Star, weapon.Level));
        AssertNoException();
    }

    [Fact]
    public void HeroStats_ShowPropertyLevelsUpToTheCap()
    {
        AllStatsPanel stats = Make<AllStatsPanel>(null, "AllStatsPanel");
        // The panel builds its stat rows from this prefab.
        Set(stats, "textStatPrefab", Make<TextStat>(null, "TextStat").gameObject);
        stats.gameObject.SetActive(true);
        HeroPropertyConfig config = ScriptableObjectData.GetHeroConfig(0).PropertyConfig;

        stats.OnToggleClicked();
        Assert.True(Get<RectTransform>(stats, "statPanel").gameObject.activeSelf);
        List<TextStat> rows = Get<List<TextStat>>(stats, "listTextStats");
        // Six rows, one per property.
        Assert.Equal(6, rows.Count);
        Assert.Equal("Attack", TextOf(rows[0], "txtStatName"));
        Assert.Equal(((int)config.GetPropertyStatLevel(BaseStatProperty.Attack, 0, 5)).ToString(), TextOf(rows[0], "txtStatValue"));

        // Levels past the cap of 5 add nothing; the cap rises by 5 only once every property is at it.
        HeroDataManager hero = Data.HeroDataManager;
        // Seven level-ups against a cap of 5. The raise then fails, since the other properties are
        // still at 0.
        for (int i = 0; i < 7; i++)
        {
            hero.LevelUpProperty(BaseStatProperty.Attack, 0);
        }
        hero.RaiseMaxLevelProperty(0);
        Assert.Equal(5, hero.GetMaxPropertyLevel(0));
        // Closing and reopening the panel refreshes the row values.
        stats.OnToggleClicked();
        stats.OnToggleClicked();
        Assert.Equal(((int)config.GetPropertyStatLevel(BaseStatProperty.Attack, 5, 5)).ToString(), TextOf(rows[0], "txtStatValue"));
        LevelEveryPropertyTo(5);
        hero.RaiseMaxLevelProperty(0);
        HeroDataManager saved = new HeroDataManager();
        saved.LoadData();
        Assert.Equal(10, saved.GetMaxPropertyLevel(0));
        // The seven levels stay stored past the cap and all count once the cap is 10.
        Assert.Equal(config.GetPropertyStatLevel(BaseStatProperty.Attack, 7, 10), saved.GetHeroStats(0).atk);
        AssertNoException();
    }

    [Fact]
    public void PropertyUpgradeRedDot_NeedsGoldChaosAndTheStatMaterial()
    {
        HeroDataManager hero = Data.HeroDataManager;
        PropertyUpgradeConfig config = ScriptableObjectData.PropertyUpgradeConfig;
        AssetStruct[] needs =
        {
            config.GetAssetUpgradeRequire(BaseStatProperty.Attack, 0, 5),
            config.GetChaosMaterialNeed(0, 5),
            config.GetMaterialNeed(BaseStatProperty.Attack, 0, 5),
            config.GetAssetRaiseMaxLevelRequire(5),
        };
        // Every other property's material is held at zero, so only Attack can light the dot.
        for (int i = 0; i < needs.Length; i++)
        {
            Hold(needs[i], 0);
        }
        for (int property = 1; property < 6; property++)
        {
            Hold(config.GetMaterialAssetStruct((BaseStatProperty)property), 0);
        }
        // One unit short of any of the three shows no dot.
        for (int missing = 0; missing < 3; missing++)
        {
            for (int i = 0; i < 3; i++)
            {
                Hold(needs[i], needs[i].Value - (i == missing ? 1 : 0));
            }
            Assert.False(hero.IsAvailableToUpgrade());
        }
        // With gold, chaos and the Attack material held, the dot shows without the raise gems.
        Hold(needs[2], needs[2].Value);
        Assert.True(hero.IsAvailableToUpgrade());

        // Cap 10, Attack at 5: the gold the dot asks for is the cap's (220), not the next level's.
        LevelEveryPropertyTo(5);
        hero.RaiseMaxLevelProperty(0);
        Hold(needs[0], 150);
        Hold(needs[1], 100);
        Hold(needs[2], 100);
        Assert.False(hero.IsAvailableToUpgrade());
    }

    [Fact]
    public void StatsTab_UpgradeThePropertyThenRaiseTheCap()
    {
        MenuUi.MakeScreenCover();
        StartAnalytics();
        BaseStatUpgrade panel = MakeCharacterScreen(out _).BaseStatUpgrade;
        BtnUpgradeStat button = Get<BtnUpgradeStat>(panel, "btnUpgradeStat");
        // Index 2 is the HP row, matching SelectProperty(2) below.
        StatWeaponDisplayComponent hpRow = Get<StatWeaponDisplayComponent[]>(panel, "listPropertyDisplay")[2];
        HeroPropertyConfig stats = ScriptableObjectData.GetHeroConfig(0).PropertyConfig;
        PropertyUpgradeConfig config = ScriptableObjectData.PropertyUpgradeConfig;
        List<AssetStruct> cost = new List<AssetStruct> { config.GetAssetUpgradeRequire(BaseStatProperty.HP, 0, 5),
            config.GetChaosMaterialNeed(0, 5), config.GetMaterialNeed(BaseStatProperty.HP, 0, 5) };

        // HP selected, one unit of its material short: nothing is spent; then it is bought.
        panel.SelectProperty(2);
        // The button's slot shows the gold price.
        Assert.Equal(cost[0].Value.ToString("N0"), MenuUi.Amount(Get<AssetSlotView>(button, "assetRequire")));
        cost.ForEach(asset => Hold(asset, asset.Value));
        // Everything is held except the HP material, which is one unit short.
        Hold(cost[2], cost[2].Value - 1);
        button.OnUpgradeClicked();
        Assert.Equal("Upgrade failed. Not enough resources!", Toast);
        Assert.Equal(cost[0].Value, Held(cost[0]));
        Hold(cost[2], cost[2].Value);
        button.OnUpgradeClicked();
        Assert.Equal("Upgrade Success!!", Toast);
        cost.ForEach(asset => Assert.Equal(0, Held(asset)));
        // The paid upgrade counts toward the daily quest.
        Assert.Equal(1, Data.DailyQuestManager.GetQuestProcess(QuestId.UpgradeProperty));
        int now = (int)stats.GetPropertyStatLevel(BaseStatProperty.HP, 1, 5);
        int next = (int)stats.GetPropertyStatLevel(BaseStatProperty.HP, 2, 5);
        // The title reads level/cap.
        Assert.Equal(("HP 1/5", now.ToString()), (TextOf(hpRow, "statTitleTxt"), TextOf(hpRow, "statBeforeTxt")));
        Assert.Equal($"<color=orange>{next}</color> <color=green>(+{next - now})</color>", TextOf(hpRow, "statAfterTxt"));

        // Every property at the cap: the click raises the cap with the gems, once they are held;
        // only the gem slot shows until then, and the three upgrade slots after.
        List<AssetSlotView> slots = Get<List<AssetSlotView>>(Get<PropertyMaterialGroupView>(panel, "materialGroupView"), "assetSlots");
        LevelEveryPropertyTo(5);
        panel.SelectProperty(0);
        Assert.Equal("RAISE UP", TextOf(button, "txtContent"));
        // The slots are gems, then (hidden) the other two of the three upgrade materials.
        Assert.Equal(new[] { true, false, false }, slots.ConvertAll(slot => slot.gameObject.activeSelf));
        AssetStruct gems = config.GetAssetRaiseMaxLevelRequire(5);
        // With the gems one short, the click leaves the cap at 5.
        Hold(gems, gems.Value - 1);
        button.OnUpgradeClicked();
        Assert.Equal(5, Data.HeroDataManager.GetMaxPropertyLevel(0));
        Hold(gems, gems.Value);
        button.OnUpgradeClicked();
        Assert.Equal("Raise Success!!", Toast);
        Assert.Equal(0, Held(gems));
        Assert.Equal("HP 5/10", TextOf(hpRow, "statTitleTxt"));
        Assert.Equal(new[] { true, true, true }, slots.ConvertAll(slot => slot.gameObject.activeSelf));
        // The event logs the new cap.
        Assert.Contains("FirebaseAnalytics.LogEvent RaiseUpMaxProperty level=10", Host.Log);
        AssertNoException();
    }

    [Fact]
    public void CostumeTab_BuyAndEquipACostume()
    {
        MenuUi.MakeScreenCover();
        CharacterPanelController screen = MakeCharacterScreen(out _);
        Toggle[] tabs = Get<Toggle[]>(screen, "allToggle");
        tabs[0].isOn = false;
        // Tab 2 is the costume tab.
        tabs[2].isOn = true;
        screen.OnSelectPanel();
        SkinCharacterUI panel = screen.CostumeCharacter;
        BtnSelectWeaponType[] buttons = Get<BtnSelectWeaponType[]>(panel, "listBtnSelectCostume");
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("Raiden", TextOf(panel, "txtCostumeName"));
        Assert.True(Shown(panel, "equipedMark"));
        Assert.True(Shown(buttons[1], "locker"));

        // Bought for its gems once confirmed; one gem short, nothing is spent.
        SkinCharacterConfig shadow = ScriptableObjectData.SkinCharacterCollection.GetSkinConfigById(0, 1);
        buttons[1].SelectWeaponIndex();
        Assert.Equal(("Shadow", "Attack +10%"), (TextOf(panel, "txtCostumeName"), TextOf(panel, "txtBonus")));
        Assert.Equal("200", MenuUi.Amount(Get<AssetSlotView>(panel, "exchangeAssetView")));
        // One gem short of the 200 price.
        Hold(shadow.AssetExchange, 199);
        panel.BuyCostume();
        Confirm.OnAccept();
        Assert.Equal(("Not enough resource!", 199), (Toast, Held(shadow.AssetExchange)));
        Hold(shadow.AssetExchange, 200);
        panel.BuyCostume();
        Confirm.OnAccept();
        Assert.Equal(0, Held(shadow.AssetExchange));
        Assert.False(Shown(buttons[1], "locker"));
        SkinCharacterDataManager saved = new SkinCharacterDataManager();
        saved.LoadData();
        Assert.True(saved.IsCostumeUnlocked(0, 1));

        // A cash costume unlocks only when the store is paid.
        buttons[2].SelectWeaponIndex();
        Assert.Equal("$0.99", TextOf(panel, "txtPriceContent"));
        panel.BuyCostume();
        Assert.Equal("Failed to purchase package!", Toast);
        Assert.True(Shown(buttons[2], "locker"));
        // The store refuses a purchase unless it is told to pay the next one.
        AppStore.PayNextPurchase();
        panel.BuyCostume();
        Assert.False(Shown(buttons[2], "locker"));

        // Equipped, the next run's hero stats carry its bonus.
        buttons[1].SelectWeaponIndex();
        panel.EquipCostume();
        Assert.True(Shown(panel, "equipedMark"));
        Stats expected = Data.HeroDataManager.GetHeroStats(0);
        // The expected stats are the hero's base stats with each of Shadow's ratio bonuses
        // applied.
        shadow.ListBonusStatByRatio.ForEach(bonus => expected.GetBonusByRatio(bonus));
        // A story level: GameplayManager takes the mode from GameplayConfig as the level starts.
        SetStatic(typeof(GameplayManager), "gameMode", GameMode.Story);
        HeroStatManager heroStats = new GameObject("Hero").AddComponent<HeroStatManager>();
        // OnStart reads the equipped costume from the saved hero data.
        heroStats.OnStart();
        Assert.Equal(expected, heroStats.CurrentStats);
        // Shows that the bonus really changes the stats.
        Assert.NotEqual(Data.HeroDataManager.GetHeroStats(0), heroStats.CurrentStats);
        AssertNoException();
    }

    #region the host's part: prefabs made from the project's classes

    /// <summary>
    /// The character screen with its three tabs; the stats tab is open as the screen opens. The
    /// panels it would load from Resources are given to it as already made.
    /// </summary>
    private static CharacterPanelController MakeCharacterScreen(out WeaponUpgrade weaponPanel)
    {
        CharacterPanelController screen = Make<CharacterPanelController>(null, "CharacterPanel");
        Transform tabs = MenuUi.Ui<RectTransform>(screen.gameObject, "Tabs");
        // Tab order matters to the tests: 0 stats, 1 weapon, 2 costume.
        Set(screen, "allToggle", new[] { Make<Toggle>(tabs, "Stats"), Make<Toggle>(tabs, "Weapon"), Make<Toggle>(tabs, "Costume") });
        BaseStatUpgrade baseStat = Make<BaseStatUpgrade>(screen.transform, "BaseStatUpgrade");
        // One display per property, six in all.
        Set(baseStat, "listPropertyDisplay", Array.ConvertAll(new int[6], i => Make<StatWeaponDisplayComponent>(baseStat.transform, "Property")));
        Set(screen, "baseStatUpgrade", baseStat);
        weaponPanel = MakeWeaponPanel(screen.transform);
        // The weapon and costume panels start hidden; only the stats tab shows as the screen
        // opens.
        weaponPanel.gameObject.SetActive(false);
        Set(screen, "weaponUpgrade", weaponPanel);
        SkinCharacterUI costumes = Make<SkinCharacterUI>(screen.transform, "CostumeCharacterUI");
        Transform costumeButtons = MenuUi.Ui<RectTransform>(costumes.gameObject, "Costumes");
        // Three costume buttons; the tests use 1 (gem-priced) and 2 (cash).
        Set(costumes, "listBtnSelectCostume", Array.ConvertAll(new int[3], i => Make<BtnSelectWeaponType>(costumeButtons, "Costume")));
        costumes.gameObject.SetActive(false);
        Set(screen, "costumeCharacter", costumes);
        // Activated last, so whatever the screen does on opening finds every panel already set.
        screen.gameObject.SetActive(true);
        return screen;
    }

    /// <summary>
    /// The WeaponUpgrade prefab: one type button per usable weapon type under one parent, a
    /// background per star 0-4, and the pooled asset slot the material list takes its slots from.
    /// </summary>
    private static WeaponUpgrade MakeWeaponPanel(Transform parent)
    {
        WeaponUpgrade panel = Make<WeaponUpgrade>(parent, "WeaponUpgrade");
        Transform types = MenuUi.Ui<RectTransform>(panel.gameObject, "WeaponTypes");
        // Button 0 is the Sword and button 1 the Spear.
        Set(panel, "listBtnSelectWeaponType", new[] { Make<BtnSelectWeaponType>(types, "Sword"), Make<BtnSelectWeaponType>(types, "Spear") });
        Set(panel, "listBgAvatarByStar", new List<Sprite> { new Sprite(), new Sprite(), new Sprite(), new Sprite(), new Sprite() });
        // The material list takes its slots from this pooled prefab.
        MenuUi.GiveAssetSlotPrefab();
        return panel;
    }

    /// <summary>
    /// A view on its own UI object under the parent (or an inactive root when there is none), with
    /// its references wired.
    /// </summary>
    private static T Make<T>(Transform parent, string name) where T : Component
    {
        return (T)Make(typeof(T), parent, name);
    }

    private static Component Make(Type type, Transform parent, string name)
    {
        // Without a parent, the object starts inactive, so a test activates it once its fields are
        // set.
        Component view = MenuUi.Ui<RectTransform>(parent?.gameObject, name, parent != null).gameObject.AddComponent(type);
        // Engine components such as Toggle and RectTransform are not wired. A type in the global
        // namespace has a null Namespace and is still wired.
        if (!(type.Namespace ?? string.Empty).StartsWith("UnityEngine"))
        {
            Wire(view);
        }
        return view;
    }

    /// <summary>
    /// Gives each unset serialized reference of a project view what the prefab holds there: a child
    /// object, the view's own RectTransform for "rectTrans", or a child carrying the component.
    /// Lists and arrays are left to the caller.
    /// </summary>
    private static void Wire(Component view)
    {
        // Walks up the base classes to, but not including, MonoBehaviour, so inherited serialized
        // fields are wired too. DeclaredOnly keeps each field from being seen twice.
        for (Type type = view.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Type kind = field.FieldType;
                // Only public or [SerializeField] fields that are still unset. "is null" tests the
                // reference itself, not Unity's overloaded equality.
                if (!(field.IsPublic || field.IsDefined(typeof(SerializeField))) || !(field.GetValue(view) is null))
                {
                    continue;
                }
                if (kind == typeof(GameObject))
                {
                    field.SetValue(view, MenuUi.Ui<RectTransform>(view.gameObject, field.Name).gameObject);
                }
                else if (typeof(Transform).IsAssignableFrom(kind))
                {
                    field.SetValue(view, field.Name == "rectTrans" ? view.transform : MenuUi.Ui<RectTransform>(view.gameObject, field.Name));
                }
                else if (typeof(Component).IsAssignableFrom(kind))
                {
                    // A component field gets a child made and wired the same way, so nested views
                    // are filled recursively.
                    field.SetValue(view, Make(kind, view.transform, field.Name));
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Makes the player hold exactly this amount of the asset.
    /// </summary>
    private static void Hold(AssetStruct asset, int amount)
    {
        // Everything held is spent first and then exactly the amount is given. An amount of zero
        // or less leaves nothing held.
        int held = Held(asset);
        if (held > 0)
        {
            Data.PlayerResourceManager.ConsumeAsset(new AssetStruct(asset.AssetType, asset.AssetId, held));
        }
        if (amount > 0)
        {
            Data.PlayerResourceManager.GainAsset(new AssetStruct(asset.AssetType, asset.AssetId, amount));
        }
    }

    private static void LevelEveryPropertyTo(int level)
    {
        foreach (BaseStatProperty property in Enum.GetValues(typeof(BaseStatProperty)))
        {
            while (Data.HeroDataManager.GetPropertyLevel(property, 0) < level)
            {
                Data.HeroDataManager.LevelUpProperty(property, 0);
            }
        }
    }

    private static int Held(AssetStruct asset) => Data.PlayerResourceManager.GetAsset(asset.AssetType, asset.AssetId);
}
