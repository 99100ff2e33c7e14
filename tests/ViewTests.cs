using System;
using System.Collections.Generic;
using System.Reflection;
using SYTENEX.Common.Pooling;
using SYTENEX.Data;
using SYTENEX.Data.Quest;
using SYTENEX.Entry;
using SYTENEX.Entry.Character;
using SYTENEX.Entry.Quest;
using SYTENEX.Entry.Story;
using SYTENEX.Entry.Tower;
using SYTENEX.Entry.View;
using SYTENEX.Entry.View.Tower;
using SYTENEX.Gameplay;
using SYTENEX.Gameplay.View;
using SYTENEX.Mission;
using SYTENEX.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Builds the views as the gameplay scene and the menu prefabs would: each view on its own object,
/// with its serialized texts and child objects made from the stand-in UI classes.
/// </summary>
internal static class ViewFixtures
{
    /// <summary>
    /// A UI object with its RectTransform, as every UI prefab has.
    /// </summary>
    public static RectTransform Rect(GameObject go)
    {
        go.AddComponent<RectTransform>();
        return go.GetComponent<RectTransform>();
    }

    /// <summary>
    /// An asset slot as the AssetSlotItem prefab holds it: icon, amount and tick.
    /// </summary>
    public static AssetSlotView AssetSlot(string name)
    {
        AssetSlotView slot = Make<AssetSlotView>(name);
        Set(slot, "rectTrans", Rect(slot.gameObject));
        Set(slot, "assetIcon", Child(slot, "icon").AddComponent<Image>());
        Text(slot, "assetValue");
        ChildField(slot, "tick");
        return slot;
    }

    /// <summary>
    /// The prefab that DontDestroyObjectItem hands out for reward and price lists.
    /// </summary>
    public static void GiveAssetSlotPrefab()
    {
        Set(ScriptableObjectData.DontDestroyObjectItem, "assetSlotItem", new ObjectPoolItem { poolItem = AssetSlot("AssetSlotItem").gameObject });
    }

    public static T Make<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// A view whose object is still inactive, so a test can give it its references before Awake.
    /// </summary>
    public static T MakeInactive<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    public static Text Text(Component owner, string field)
    {
        Text text = Child(owner, field).AddComponent<Text>();
        Set(owner, field, text);
        return text;
    }

    public static GameObject Child(Component owner, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(owner.transform);
        return child;
    }

    public static GameObject ChildField(Component owner, string field)
    {
        GameObject child = Child(owner, field);
        Set(owner, field, child);
        return child;
    }

    public static string TextOf(Component view, string field)
    {
        for (Type type = view.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                return ((Text)info.GetValue(view)).text;
            }
        }
        throw new MissingFieldException(view.GetType().Name, field);
    }

    public static void Set(object target, string field, object value)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>
    /// A mission target as the StoryMission asset holds it.
    /// </summary>
    public static MissionTarget Target(TargetType type, int target)
    {
        object boxed = new MissionTarget();
        Set(boxed, "type", type);
        Set(boxed, "target", target);
        return (MissionTarget)boxed;
    }
}

public class GameplayHudTests : EngineTest
{
    private readonly GameplayDataView dataView;
    private readonly TimeView timeView;
    private readonly LifeView lifeView;
    private readonly KillView killView;
    private readonly SoulView soulView;
    private readonly TokenView tokenView;

    /// <summary>
    /// The HUD of the gameplay scene: GameplayDataView with its seven views. The target views
    /// start hidden, as the HUD shows only the current mission's targets.
    /// </summary>
    public GameplayHudTests()
    {
        dataView = ViewFixtures.Make<GameplayDataView>("HUD");
        timeView = ViewFixtures.Make<TimeView>("TimeView");
        ViewFixtures.Text(timeView, "txtGameTimer");
        ViewFixtures.Text(timeView, "txtTimeTarget");
        lifeView = ViewFixtures.Make<LifeView>("LifeView");
        ViewFixtures.Text(lifeView, "txtLife");
        HealthBar healthBar = ViewFixtures.Make<HealthBar>("HealthBar");
        ViewFixtures.Set(healthBar, "progress", ViewFixtures.Child(healthBar, "progress").AddComponent<Image>());
        killView = ViewFixtures.Make<KillView>("KillView");
        soulView = ViewFixtures.Make<SoulView>("SoulView");
        tokenView = ViewFixtures.Make<TokenView>("TokenView");
        foreach (Component counter in new Component[] { killView, soulView, tokenView })
        {
            ViewFixtures.Text(counter, "txtTarget");
            ViewFixtures.Text(counter, "txtProgress");
        }
        CollectedGoldView goldView = ViewFixtures.Make<CollectedGoldView>("CollectedGoldView");
        ViewFixtures.Text(goldView, "txtCollectedGold");

        ViewFixtures.Set(dataView, "timeView", timeView);
        ViewFixtures.Set(dataView, "lifeView", lifeView);
        ViewFixtures.Set(dataView, "healthView", healthBar);
        ViewFixtures.Set(dataView, "killView", killView);
        ViewFixtures.Set(dataView, "soulView", soulView);
        ViewFixtures.Set(dataView, "tokenView", tokenView);
        ViewFixtures.Set(dataView, "lootItemsView", goldView);
        timeView.EnableView(false);
        killView.EnableView(false);
        soulView.EnableView(false);
        tokenView.EnableView(false);
    }

    [Fact]
    public void LifeTimeAndKillCountersShowTheModelsValues()
    {
        var model = new GameplayModel();
        model.MissionTargets = new List<MissionTarget>
        {
            ViewFixtures.Target(TargetType.Time, 120),
            ViewFixtures.Target(TargetType.Kills, 10),
            ViewFixtures.Target(TargetType.LifeUsed, 1),
        };
        model.RegistedPlayerLife = 3;
        model.TimePassInsec = 75;

        dataView.UpdateViewOnStart(model);

        // Time as minutes:seconds; the life view is drawn for a LifeUsed target.
        Assert.True(timeView.gameObject.activeSelf);
        Assert.Equal("01:15", ViewFixtures.TextOf(timeView, "txtGameTimer"));
        Assert.Equal("02:00", ViewFixtures.TextOf(timeView, "txtTimeTarget"));
        Assert.True(killView.gameObject.activeSelf);
        Assert.Equal("10", ViewFixtures.TextOf(killView, "txtTarget"));
        Assert.Equal("3", ViewFixtures.TextOf(lifeView, "txtLife"));
        Assert.False(soulView.gameObject.activeSelf);

        // The controller forwards each change of the model.
        model.Kills = 4;
        model.TimePassInsec++;
        dataView.UpdateKillsView(model.Kills, model.TargetKills);
        dataView.UpdateGameTimer(model.TimePassInsec);
        dataView.UpdatePlayerLifeView(model.RegistedPlayerLife - 1);

        Assert.Equal("4/10", ViewFixtures.TextOf(killView, "txtProgress"));
        Assert.Equal("01:16", ViewFixtures.TextOf(timeView, "txtGameTimer"));
        Assert.Equal("2", ViewFixtures.TextOf(lifeView, "txtLife"));
    }

    [Fact]
    public void SoulAndTokenCountersShowCollectedOfTarget()
    {
        var model = new GameplayModel();
        model.MissionTargets = new List<MissionTarget>
        {
            ViewFixtures.Target(TargetType.Soul, 5),
            ViewFixtures.Target(TargetType.Token, 3),
        };
        model.AddCollectedSoul(2);
        model.AddCollectedToken(1);

        dataView.UpdateViewOnStart(model);

        Assert.True(soulView.gameObject.activeSelf);
        Assert.Equal("2/5", ViewFixtures.TextOf(soulView, "txtProgress"));
        Assert.True(tokenView.gameObject.activeSelf);
        Assert.Equal("3", ViewFixtures.TextOf(tokenView, "txtTarget"));
        Assert.Equal("1/3", ViewFixtures.TextOf(tokenView, "txtProgress"));
        Assert.False(killView.gameObject.activeSelf);

        model.AddCollectedSoul(1);
        dataView.UpdateMissionSoulView(model.CollectedSoul, model.TargetSoul);
        Assert.Equal("3/5", ViewFixtures.TextOf(soulView, "txtProgress"));
    }

    [Fact]
    public void MissionInfoShowsOnlyTheTargetsOfTheMission()
    {
        MissionInfoView info = ViewFixtures.Make<MissionInfoView>("MissionInfoView");
        ViewFixtures.Set(info, "timeView", timeView);
        ViewFixtures.Set(info, "soulView", soulView);
        ViewFixtures.Set(info, "tokenView", tokenView);
        ViewFixtures.Set(info, "killView", killView);
        killView.EnableView(true);
        tokenView.EnableView(true);

        info.UpdateMissionInfoView(new List<MissionTarget>
        {
            ViewFixtures.Target(TargetType.Time, 90),
            ViewFixtures.Target(TargetType.Soul, 4),
        });

        Assert.True(timeView.gameObject.activeSelf);
        Assert.Equal("01:30", ViewFixtures.TextOf(timeView, "txtTimeTarget"));
        Assert.True(soulView.gameObject.activeSelf);
        Assert.Equal("4", ViewFixtures.TextOf(soulView, "txtTarget"));
        Assert.False(killView.gameObject.activeSelf);
        Assert.False(tokenView.gameObject.activeSelf);
    }
}

public class GameOverViewTests : EngineTest
{
    [Fact]
    public void VictoryViewLightsOneStarPerMetTarget()
    {
        VictoryView victory = ViewFixtures.Make<VictoryView>("VictoryView");
        var stars = new GameObject[3];
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i] = ViewFixtures.Child(victory, "star" + i);
        }
        ViewFixtures.Set(victory, "stars", stars);
        victory.EnableView(false);

        // Time and souls are met, kills are not: 2 of 3 stars.
        var model = new GameplayModel();
        model.MissionTargets = new List<MissionTarget>
        {
            ViewFixtures.Target(TargetType.Time, 60),
            ViewFixtures.Target(TargetType.Kills, 5),
            ViewFixtures.Target(TargetType.Soul, 3),
        };
        model.TimePassInsec = 50;
        model.Kills = 2;
        model.AddCollectedSoul(3);

        victory.EnableView(true);
        victory.SumaryMission(model);

        Assert.True(victory.gameObject.activeSelf);
        Assert.True(stars[0].activeSelf);
        Assert.True(stars[1].activeSelf);
        Assert.False(stars[2].activeSelf);
    }

    [Fact]
    public void VictoryViewListsTheTowerRewards()
    {
        ViewFixtures.GiveAssetSlotPrefab();
        VictoryView victory = ViewFixtures.Make<VictoryView>("VictoryView");
        RectTransform anchor = ViewFixtures.Rect(ViewFixtures.Child(victory, "rewards"));
        ViewFixtures.Set(victory, "towerRewardAnchor", anchor);
        List<AssetStruct> rewards = TowerRewardConfig.GetClearReward(3);

        victory.SetTowerRewards(rewards);

        AssetSlotView[] slots = anchor.GetComponentsInChildren<AssetSlotView>();
        Assert.Equal(rewards.Count, slots.Length);
        Assert.Equal(rewards[0].Value.ToString("N0"), ViewFixtures.TextOf(slots[0], "assetValue"));
    }

    [Fact]
    public void MoreTryViewShowsThePriceAndReportsEachAnswer()
    {
        MoreTryView moreTry = ViewFixtures.Make<MoreTryView>("MoreTryView");
        AssetSlotView price = ViewFixtures.AssetSlot("revivalPrice");
        ViewFixtures.Set(moreTry, "revivalPrice", price);
        GameObject btnVideo = ViewFixtures.ChildField(moreTry, "btnVideoRevival");
        moreTry.EnableView(false);
        var answers = new List<RevivalResponse>();
        moreTry.responseOnRevival += answers.Add;

        // Out of video revivals: only the paid one is offered.
        moreTry.ShowRevival(new AssetStruct(AssetType.Asset, 1, 200), false);
        Assert.True(moreTry.gameObject.activeSelf);
        Assert.Equal((200).ToString("N0"), ViewFixtures.TextOf(price, "assetValue"));
        Assert.False(btnVideo.activeSelf);

        moreTry.RevivalByVideo();
        moreTry.RevivalByPurchase();
        moreTry.DeclineRevival();
        Assert.Equal(new[] { RevivalResponse.Video, RevivalResponse.Purchase, RevivalResponse.Decline }, answers);
    }
}

public class CheckPointTests : EngineTest
{
    private static CheckPoint MakeCheckPoint(int index, Vector3 position, int direction = 1)
    {
        CheckPoint checkPoint = ViewFixtures.MakeInactive<CheckPoint>("CheckPoint" + index);
        checkPoint.transform.position = position;
        ViewFixtures.Set(checkPoint, "index", index);
        ViewFixtures.Set(checkPoint, "direction", direction);
        ViewFixtures.Set(checkPoint, "fxActive", ViewFixtures.Child(checkPoint, "fx").AddComponent<ParticleSystem>());
        checkPoint.gameObject.SetActive(true);
        return checkPoint;
    }

    [Fact]
    public void ReachingCheckPointsMovesTheRevivalPointForwardAndTheLastOneWins()
    {
        // A new gameplay scene: OnAwake clears the checkpoints of the last one. The controller is
        // then dropped so that only this test listens to the game-over event.
        GameplayController controller = ViewFixtures.Make<GameplayController>("Gameplay");
        ViewFixtures.Set(controller, "moreTryView", ViewFixtures.Make<MoreTryView>("MoreTryView"));
        controller.OnAwake();
        UnityEngine.Object.Destroy(controller.gameObject);
        Host.Step(0.02f);
        var gameOvers = new List<(bool, int)>();
        GameplayController.onGameOver += (isWin, direction) => gameOvers.Add((isWin, direction));

        CheckPoint start = MakeCheckPoint(0, new Vector3(0f, 0f, 0f));
        CheckPoint middle = MakeCheckPoint(1, new Vector3(10f, 2f, 0f));
        CheckPoint last = MakeCheckPoint(2, new Vector3(20f, 0f, 0f), -1);
        GameObject hero = new GameObject("Hero");
        BoxCollider2D heroBody = hero.AddComponent<BoxCollider2D>();

        middle.gameObject.SendMessage("OnTriggerEnter2D", heroBody);
        Assert.Equal(1, GameplayController.CheckPointIndex);
        Assert.Equal(new Vector3(10f, 2f, -0.3f), GameplayController.GetCheckPointPosition());
        Assert.True(middle.GetComponentInChildren<ParticleSystem>().isPlaying);

        // Going back does not move the revival point back.
        start.gameObject.SendMessage("OnTriggerEnter2D", heroBody);
        Assert.Equal(1, GameplayController.CheckPointIndex);
        Assert.Empty(gameOvers);

        last.gameObject.SendMessage("OnTriggerEnter2D", heroBody);
        Assert.Equal(new[] { (true, -1) }, gameOvers);
    }
}

public class MenuViewTests : EngineTest
{
    [Fact]
    public void QuestSlotShowsProgressAndOffersTheClaimOnlyWhenTheTargetIsReached()
    {
        QuestSlotView slot = ViewFixtures.Make<QuestSlotView>("QuestSlotView");
        Text content = ViewFixtures.Text(slot, "txtQuestContent");
        Text process = ViewFixtures.Text(slot, "txtProcess");
        ViewFixtures.Set(slot, "imgProcess", ViewFixtures.Child(slot, "imgProcess").AddComponent<Image>());
        GameObject btnClaim = ViewFixtures.ChildField(slot, "btnClaim");
        GameObject claimedMark = ViewFixtures.ChildField(slot, "claimedMark");
        var claimed = new List<QuestSlotView>();
        slot.onClaimQuestReward += claimed.Add;

        slot.UpdateProcessContent("Kill {0} enemies", 5, 20, false);
        Assert.Equal("Kill 20 enemies", content.text);
        Assert.Equal("5/20", process.text);
        Assert.False(btnClaim.activeSelf);
        Assert.False(claimedMark.activeSelf);

        slot.UpdateProcessContent("Kill {0} enemies", 25, 20, false);
        Assert.Equal("20/20", process.text);
        Assert.True(btnClaim.activeSelf);
        slot.ClaimQuestReward();
        Assert.Equal(new[] { slot }, claimed);

        // Every target claimed.
        slot.UpdateProcessContent("Kill {0} enemies", 40, 40, true);
        Assert.False(btnClaim.activeSelf);
        Assert.True(claimedMark.activeSelf);
    }

    [Fact]
    public void ClaimingAReachedDailyQuestGrantsItsRewardAndShowsTheNextTarget()
    {
        // The slot prefab DailyQuestPanel instantiates for each daily quest.
        QuestSlotView slotPrefab = ViewFixtures.Make<QuestSlotView>("QuestSlotView");
        ViewFixtures.Set(slotPrefab, "rectTrans", ViewFixtures.Rect(slotPrefab.gameObject));
        ViewFixtures.Text(slotPrefab, "txtQuestName");
        ViewFixtures.Text(slotPrefab, "txtQuestContent");
        ViewFixtures.Text(slotPrefab, "txtProcess");
        ViewFixtures.Set(slotPrefab, "imgProcess", ViewFixtures.Child(slotPrefab, "imgProcess").AddComponent<Image>());
        AssetSlotView reward = ViewFixtures.AssetSlot("rewardSlot");
        reward.transform.SetParent(slotPrefab.transform);
        ViewFixtures.Set(slotPrefab, "rewardSlot", reward);
        ViewFixtures.ChildField(slotPrefab, "btnClaim");
        ViewFixtures.ChildField(slotPrefab, "claimedMark");

        DailyQuestPanel panel = ViewFixtures.MakeInactive<DailyQuestPanel>("DailyQuestPanel");
        ViewFixtures.Set(panel, "questSlotViewPrefab", slotPrefab.gameObject);
        ViewFixtures.Set(panel, "specialQuestAnchor", ViewFixtures.Rect(ViewFixtures.Child(panel, "special")));
        RectTransform list = ViewFixtures.Rect(ViewFixtures.Child(panel, "list"));
        ViewFixtures.Set(panel, "scrollQuestContent", list);
        ViewFixtures.Text(panel, "txtDailyQuestCountdown");
        ViewFixtures.Text(panel, "txtWeekProgress");
        ViewFixtures.Text(panel, "txtWeekCountdown");
        ViewFixtures.Set(panel, "imgWeekProgress", ViewFixtures.Child(panel, "week").AddComponent<Image>());
        var weekly = new AssetSlotView[ScriptableObjectData.DailyQuestConfig.WeeklyQuest.Targets.Length];
        for (int i = 0; i < weekly.Length; i++)
        {
            weekly[i] = ViewFixtures.AssetSlot("week" + i);
        }
        ViewFixtures.Set(panel, "weeklyAssetSlotViews", weekly);
        panel.gameObject.SetActive(true);

        QuestConfig config = ScriptableObjectData.DailyQuestConfig.GetQuestConfig(QuestId.ClearStory);
        int target = config.GetQuestTargetByIndex(0).Target;
        DataManager.Instance.GainQuestProcess(QuestId.ClearStory, target);
        panel.SetActive(false);
        panel.SetActive(true);
        QuestSlotView slot = null;
        foreach (QuestSlotView candidate in list.GetComponentsInChildren<QuestSlotView>())
        {
            if (ViewFixtures.TextOf(candidate, "txtQuestContent") == string.Format(config.QuestContent, target))
            {
                slot = candidate;
            }
        }
        GameObject btnClaim = slot.transform.Find("btnClaim").gameObject;
        Assert.Equal(target + "/" + target, ViewFixtures.TextOf(slot, "txtProcess"));
        Assert.True(btnClaim.activeSelf);

        AssetStruct prize = config.GetQuestTargetByIndex(0).Reward;
        int owned = DataManager.Instance.PlayerResourceManager.GetAsset(prize.AssetType, prize.AssetId);
        slot.ClaimQuestReward();

        int next = config.GetQuestTargetByIndex(1).Target;
        Assert.Equal(owned + prize.Value, DataManager.Instance.PlayerResourceManager.GetAsset(prize.AssetType, prize.AssetId));
        Assert.Equal(string.Format(config.QuestContent, next), ViewFixtures.TextOf(slot, "txtQuestContent"));
        Assert.Equal(target + "/" + next, ViewFixtures.TextOf(slot, "txtProcess"));
        Assert.False(btnClaim.activeSelf);
    }

    [Fact]
    public void UpgradeButtonReportsClicksAndShowsItsLabel()
    {
        BtnUpgradeStat button = ViewFixtures.Make<BtnUpgradeStat>("BtnUpgradeStat");
        Text label = ViewFixtures.Text(button, "txtContent");
        AssetSlotView cost = ViewFixtures.Child(button, "assetRequire").AddComponent<AssetSlotView>();
        ViewFixtures.Set(button, "assetRequire", cost);
        int clicks = 0;
        button.AddOnUpgradeListener(() => clicks++);

        button.OnUpgradeClicked();
        button.EnableAssetRequire(false);
        button.SetBtnContent("MAX", TextAnchor.MiddleCenter);

        Assert.Equal(1, clicks);
        Assert.False(cost.gameObject.activeSelf);
        Assert.Equal("MAX", label.text);
        Assert.Equal(TextAnchor.MiddleCenter, label.alignment);
    }

    [Fact]
    public void StatsListShowsEachStatInItsOwnRow()
    {
        // The row prefab AllStatsPanel instantiates: a TextStat with its name and value texts.
        TextStat rowPrefab = ViewFixtures.Make<TextStat>("TextStat");
        rowPrefab.gameObject.AddComponent<RectTransform>();
        ViewFixtures.Set(rowPrefab, "rectTrans", rowPrefab.GetComponent<RectTransform>());
        ViewFixtures.Text(rowPrefab, "txtStatName");
        ViewFixtures.Text(rowPrefab, "txtStatValue");
        AllStatsPanel panel = ViewFixtures.Make<AllStatsPanel>("AllStatsPanel");
        GameObject list = ViewFixtures.Child(panel, "statPanel");
        list.AddComponent<RectTransform>();
        ViewFixtures.Set(panel, "statPanel", list.GetComponent<RectTransform>());
        ViewFixtures.Set(panel, "textStatPrefab", rowPrefab.gameObject);

        panel.ShowStatsContent(new SYTENEX.Combat.Stats { atk = 120.9f, def = 30f, hp = 1000f, critChance = 5f, critDamage = 150f, dodge = 2f });

        TextStat[] rows = list.GetComponentsInChildren<TextStat>();
        Assert.Equal(6, rows.Length);
        Assert.Equal("Attack", ViewFixtures.TextOf(rows[0], "txtStatName"));
        Assert.Equal("120", ViewFixtures.TextOf(rows[0], "txtStatValue"));
        Assert.Equal("1000", ViewFixtures.TextOf(rows[2], "txtStatValue"));
    }

    [Fact]
    public void CharacterPanelStartsOnTheStatsPanelAndSwitchesToCostumes()
    {
        // The three panel prefabs, as CharacterPanelController would instantiate them under itself;
        // only the stats panel is showing yet.
        CharacterPanelController panel = ViewFixtures.MakeInactive<CharacterPanelController>("CharacterPanel");
        panel.gameObject.AddComponent<RectTransform>();
        BaseStatUpgrade stats = ViewFixtures.Child(panel, "BaseStatUpgrade").AddComponent<BaseStatUpgrade>();
        SkinCharacterUI costume = ViewFixtures.Child(panel, "CostumeCharacterUI").AddComponent<SkinCharacterUI>();
        costume.SetActive(false);
        GameObject weaponObject = ViewFixtures.Child(panel, "WeaponUpgrade");
        weaponObject.SetActive(false);
        WeaponUpgrade weapon = weaponObject.AddComponent<WeaponUpgrade>();
        ViewFixtures.Set(panel, "baseStatUpgrade", stats);
        ViewFixtures.Set(panel, "costumeCharacter", costume);
        ViewFixtures.Set(panel, "weaponUpgrade", weapon);
        var toggles = new Toggle[3];
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i] = ViewFixtures.Child(panel, "toggle" + i).AddComponent<Toggle>();
        }
        ViewFixtures.Set(panel, "allToggle", toggles);

        panel.gameObject.SetActive(true);

        Assert.True(stats.isActiveAndEnabled);

        toggles[2].isOn = true;
        panel.OnSelectPanel();

        Assert.False(stats.gameObject.activeSelf);
        Assert.True(costume.isActiveAndEnabled);
        Assert.False(weapon.gameObject.activeSelf);
    }
}

public class MainMenuTests : EngineTest
{
    /// <summary>
    /// The main menu's root as the Main scene holds it: EntryController on a canvas with its main
    /// menu, top bar and rate panel (hidden).
    /// </summary>
    private static EntryController MakeEntry(out MainMenuController mainMenu, out RatePanel ratePanel, out GameObject topBar)
    {
        EntryController entry = ViewFixtures.MakeInactive<EntryController>("EntryController");
        entry.gameObject.AddComponent<Canvas>();
        mainMenu = ViewFixtures.Make<MainMenuController>("MainMenu");
        mainMenu.transform.SetParent(entry.transform);
        ratePanel = ViewFixtures.Child(entry, "RatePanel").AddComponent<RatePanel>();
        ratePanel.SetActive(false);
        EntryTopBarController bar = ViewFixtures.Child(entry, "TopBar").AddComponent<EntryTopBarController>();
        bar.SetActive(false);
        topBar = bar.gameObject;
        ViewFixtures.Set(entry, "mainController", mainMenu);
        ViewFixtures.Set(entry, "ratePanel", ratePanel);
        ViewFixtures.Set(entry, "entryTopBar", bar);
        entry.gameObject.SetActive(true);
        return entry;
    }

    [Fact]
    public void EveryThirdReturnToTheMenuAsksToRateUntilRated()
    {
        // Back from a level to the menu itself, with no mode panel open.
        MainMenuController.ModePanel = ModePanel.None;
        EntryController entry = MakeEntry(out MainMenuController mainMenu, out RatePanel ratePanel, out GameObject topBar);
        Host.Step(0.02f);
        Assert.True(topBar.activeSelf);
        for (int stage = 1; stage <= 6; stage++)
        {
            DataManager.Instance.StoryDataManager.RecordStagePoint(1, stage, 3);
        }
        EntryController.reactiveCounter = 0;

        entry.Reactive();
        entry.Reactive();
        Assert.False(ratePanel.gameObject.activeSelf);
        entry.Reactive();
        Assert.True(ratePanel.gameObject.activeSelf);

        ratePanel.RateGame();
        Assert.False(ratePanel.gameObject.activeSelf);
        Assert.True(DataManager.Instance.UserManager.IsRated);
        for (int i = 0; i < 3; i++)
        {
            entry.Reactive();
        }
        Assert.False(ratePanel.gameObject.activeSelf);
    }

    [Fact]
    public void MainMenuSwitchesModePanelsAndReopensTheSelectedOne()
    {
        EntryController entry = ViewFixtures.MakeInactive<EntryController>("EntryController");
        entry.gameObject.AddComponent<Canvas>();
        EntryTopBarController topBar = ViewFixtures.Child(entry, "TopBar").AddComponent<EntryTopBarController>();
        ViewFixtures.Set(entry, "entryTopBar", topBar);
        entry.gameObject.SetActive(true);

        // The story panel opens on its chapter list.
        StoryModeController story = ViewFixtures.MakeInactive<StoryModeController>("StoryMode");
        story.chapterSelectionPanel = ViewFixtures.Child(story, "chapters");
        story.chapterSelectionPanel.SetActive(false);
        story.missionSelectionPanel = ViewFixtures.Child(story, "missions");
        story.chapterScrollContent = ViewFixtures.Rect(ViewFixtures.Child(story, "chapterScroll"));
        StoryModeController.currentPanel = StoryPanel.Chapter;
        TowerModeController tower = TowerMenuTests.MakeTowerPanel(out FloorInfo floorInfo, out RectTransform floorAnchor);
        MainMenuController mainMenu = ViewFixtures.Make<MainMenuController>("MainMenu");
        ViewFixtures.Set(mainMenu, "storyModeController", story);
        ViewFixtures.Set(mainMenu, "towerModeController", tower);

        mainMenu.SelectModePanel((int)ModePanel.Story);
        Assert.True(story.gameObject.activeSelf);
        Assert.True(story.chapterSelectionPanel.activeSelf);
        Assert.Equal(GameMode.Story, ScriptableObjectData.GameplayConfig.GameMode);

        mainMenu.SelectModePanel((int)ModePanel.Tower);
        Assert.False(story.gameObject.activeSelf);
        Assert.True(tower.gameObject.activeSelf);
        Assert.Equal(GameMode.Tower, ScriptableObjectData.GameplayConfig.GameMode);

        // The shop hides the mode panel; back from it (or back from a level) opens it again.
        mainMenu.DisableCurrentModePanel();
        Assert.False(tower.gameObject.activeSelf);
        mainMenu.OpenSelectedMode();
        Assert.True(tower.gameObject.activeSelf);
        Assert.Equal(ModePanel.Tower, MainMenuController.ModePanel);

        mainMenu.SelectModePanel((int)ModePanel.None);
        Assert.False(tower.gameObject.activeSelf);
    }
}

public class TowerMenuTests : EngineTest
{
    /// <summary>
    /// The tower panel of the main menu, still hidden: the floor prefab, the scroll view and the
    /// floor info with its play button group.
    /// </summary>
    public static TowerModeController MakeTowerPanel(out FloorInfo floorInfo, out RectTransform floorAnchor)
    {
        ViewFixtures.GiveAssetSlotPrefab();
        TowerModeController tower = ViewFixtures.MakeInactive<TowerModeController>("TowerMode");

        FloorTower floorPrefab = ViewFixtures.Make<FloorTower>("FloorTower");
        ViewFixtures.Set(floorPrefab, "rect", ViewFixtures.Rect(floorPrefab.gameObject));
        ViewFixtures.Text(floorPrefab, "floorName");
        ViewFixtures.ChildField(floorPrefab, "tickClear");
        ViewFixtures.ChildField(floorPrefab, "specialMark");

        ScrollTower scroll = ViewFixtures.Child(tower, "ScrollTower").AddComponent<ScrollTower>();
        ViewFixtures.Set(scroll, "towerController", tower);
        ViewFixtures.Set(scroll, "scrollRect", ViewFixtures.Child(scroll, "scrollRect").AddComponent<ScrollRect>());
        ViewFixtures.Set(scroll, "scrollBar", ViewFixtures.Child(scroll, "scrollBar").AddComponent<Scrollbar>());
        ViewFixtures.ChildField(scroll, "btnGotoFloor");
        ViewFixtures.Set(scroll, "arrow", ViewFixtures.Rect(ViewFixtures.Child(scroll, "arrow")));
        ViewFixtures.Text(scroll, "txtAvailableFloor");

        floorInfo = ViewFixtures.Child(tower, "FloorInfo").AddComponent<FloorInfo>();
        ViewFixtures.Text(floorInfo, "floorName");
        ViewFixtures.Set(floorInfo, "clearRewardAnchor", ViewFixtures.Rect(ViewFixtures.Child(floorInfo, "clearRewards")));
        ViewFixtures.Set(floorInfo, "obtainableItemsAnchor", ViewFixtures.Rect(ViewFixtures.Child(floorInfo, "obtainableItems")));
        ViewFixtures.Set(floorInfo, "groupBtnPlay", ViewFixtures.Child(floorInfo, "groupBtnPlay").AddComponent<CanvasGroup>());

        floorAnchor = ViewFixtures.Rect(ViewFixtures.Child(tower, "floors"));
        ViewFixtures.Set(tower, "floorTowerPrefab", floorPrefab);
        ViewFixtures.Set(tower, "floorAnchor", floorAnchor);
        ViewFixtures.Set(tower, "scrollTower", scroll);
        ViewFixtures.Set(tower, "floorInfo", floorInfo);
        return tower;
    }

    private static FloorTower Floor(RectTransform floorAnchor, int floorId)
    {
        foreach (FloorTower floor in floorAnchor.GetComponentsInChildren<FloorTower>(true))
        {
            if (ViewFixtures.TextOf(floor, "floorName") == "Floor " + floorId)
            {
                return floor;
            }
        }
        return null;
    }

    private static GameObject Field(Component owner, string field)
    {
        return (GameObject)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    [Fact]
    public void TowerOpensOnTheNextUnclearedFloorAndOffersPlayOnlyThere()
    {
        DataManager.Instance.TowerDataManager.AchieveTowerLevel(2);
        TowerModeController tower = MakeTowerPanel(out FloorInfo floorInfo, out RectTransform floorAnchor);
        tower.SetActive(true);
        CanvasGroup play = floorInfo.GetComponentInChildren<CanvasGroup>();

        Assert.Equal(TowerConfig.MAX_AVAILABLE_FLOOR, floorAnchor.GetComponentsInChildren<FloorTower>(true).Length);
        Assert.True(Field(Floor(floorAnchor, 2), "tickClear").activeSelf);
        Assert.False(Field(Floor(floorAnchor, 3), "tickClear").activeSelf);
        Assert.True(Field(Floor(floorAnchor, 5), "specialMark").activeSelf);
        Assert.Equal("Floor <color=red>3</color>", ViewFixtures.TextOf(floorInfo, "floorName"));
        Assert.True(play.interactable);
        Assert.Equal(TowerRewardConfig.GetClearReward(3).Count,
            floorInfo.transform.Find("clearRewards").GetComponentsInChildren<AssetSlotView>().Length);

        Floor(floorAnchor, 2).SelectedTower();

        Assert.Equal("Floor <color=red>2</color>", ViewFixtures.TextOf(floorInfo, "floorName"));
        Assert.False(play.interactable);
        Assert.Equal(0.5f, play.alpha);
    }
}

public class GameplaySceneTests : EngineTest
{
    private GameplayDataView hud;
    private TimeView timeView;
    private LifeView lifeView;
    private KillView killView;
    private TokenView tokenView;
    private PauseView pauseView;
    private VictoryView victoryView;
    private LoseView loseView;
    private MoreTryView moreTryView;
    private GameObject[] stars;

    private T View<T>(GameObject root, string field) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.SetParent(root.transform);
        T view = go.AddComponent<T>();
        if (field != null)
        {
            ViewFixtures.Set(root.GetComponent<GameplayController>(), field, view);
        }
        return view;
    }

    /// <summary>
    /// The Gameplay scene: GameplayManager, GameplayController and CombatEffectManager on one
    /// object, the InputManager with its keyboard source under it, the HUD and the pause, victory,
    /// lose and more-try views; plus the camera and the event system. It is activated last, as a
    /// scene load wakes its objects.
    /// </summary>
    private GameplayController MakeGameplayScene()
    {
        new GameObject("Camera").AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
        GameObject events = new GameObject("EventSystem");
        events.AddComponent<UnityEngine.EventSystems.EventSystem>();
        events.AddComponent<GameEventSysten>();

        GameObject root = new GameObject("Gameplay");
        root.SetActive(false);
        root.AddComponent<GameplayManager>();
        GameplayController controller = root.AddComponent<GameplayController>();
        root.AddComponent<SYTENEX.Combat.CombatEffectManager>();
        ViewFixtures.Set(controller, "gameplayCanvas", root.AddComponent<Canvas>());

        SYTENEX.Combat.InputManager input = View<SYTENEX.Combat.InputManager>(root, null);
        ViewFixtures.Set(input, "keyboardInput", ViewFixtures.Child(input, "Keyboard").AddComponent<SYTENEX.Combat.KeyboardInput>());
        ViewFixtures.Set(input, "enableTouchInput", false);
        ViewFixtures.ChildField(input, "inputView");

        hud = View<GameplayDataView>(root, "dataView");
        timeView = View<TimeView>(root, null);
        ViewFixtures.Text(timeView, "txtGameTimer");
        ViewFixtures.Text(timeView, "txtTimeTarget");
        lifeView = View<LifeView>(root, null);
        ViewFixtures.Text(lifeView, "txtLife");
        HealthBar healthBar = View<HealthBar>(root, null);
        ViewFixtures.Set(healthBar, "progress", ViewFixtures.Child(healthBar, "progress").AddComponent<Image>());
        killView = View<KillView>(root, null);
        SoulView soulView = View<SoulView>(root, null);
        tokenView = View<TokenView>(root, null);
        foreach (Component counter in new Component[] { killView, soulView, tokenView })
        {
            ViewFixtures.Text(counter, "txtTarget");
            ViewFixtures.Text(counter, "txtProgress");
        }
        CollectedGoldView goldView = View<CollectedGoldView>(root, null);
        ViewFixtures.Text(goldView, "txtCollectedGold");
        ViewFixtures.Set(hud, "timeView", timeView);
        ViewFixtures.Set(hud, "lifeView", lifeView);
        ViewFixtures.Set(hud, "healthView", healthBar);
        ViewFixtures.Set(hud, "killView", killView);
        ViewFixtures.Set(hud, "soulView", soulView);
        ViewFixtures.Set(hud, "tokenView", tokenView);
        ViewFixtures.Set(hud, "lootItemsView", goldView);

        pauseView = View<PauseView>(root, "pauseView");
        pauseView.EnableView(false);
        victoryView = View<VictoryView>(root, "victoryView");
        stars = new GameObject[3];
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i] = ViewFixtures.Child(victoryView, "star" + i);
        }
        ViewFixtures.Set(victoryView, "stars", stars);
        victoryView.EnableView(false);
        loseView = View<LoseView>(root, "loseView");
        loseView.EnableView(false);
        moreTryView = View<MoreTryView>(root, "moreTryView");
        moreTryView.EnableView(false);
        ScreenBloodView blood = View<ScreenBloodView>(root, "screenBloodView");
        ViewFixtures.Set(blood, "imgBlood", ViewFixtures.Child(blood, "blood").AddComponent<Image>());
        View<BossHealthBar>(root, "bossHealthBar");

        root.SetActive(true);
        return controller;
    }

    private static CheckPoint MakeCheckPoint(int index, Vector3 position)
    {
        CheckPoint checkPoint = ViewFixtures.MakeInactive<CheckPoint>("CheckPoint" + index);
        checkPoint.transform.position = position;
        ViewFixtures.Set(checkPoint, "index", index);
        ViewFixtures.Set(checkPoint, "fxActive", ViewFixtures.Child(checkPoint, "fx").AddComponent<ParticleSystem>());
        checkPoint.gameObject.SetActive(true);
        return checkPoint;
    }

    [Fact]
    public void StoryLevelShowsItsTargetsCountsAndTheStarsOfTheWin()
    {
        ScriptableObjectData.GameplayConfig.GameMode = GameMode.Story;
        ScriptableObjectData.GameplayConfig.ChapterId = 1;
        ScriptableObjectData.GameplayConfig.MissionId = 1;
        GameplayController controller = MakeGameplayScene();
        // The level scene's checkpoints wake once the gameplay scene has.
        MakeCheckPoint(0, Vector3.zero);
        CheckPoint goal = MakeCheckPoint(1, new Vector3(30f, 0f, 0f));

        // Start, the level load and the camera's half second; then the timer's first ticks.
        Host.Run(4f);
        GameplayModel model = GameplayManager.Instance.Model;
        Assert.Equal(ScriptableObjectData.GameConfig.GetLifeCountByMode(GameMode.Story).ToString(), ViewFixtures.TextOf(lifeView, "txtLife"));
        Assert.True(model.TimePassInsec > 0);
        Assert.Equal(string.Format("{0:00}:{1:00}", model.TimePassInsec / 60, model.TimePassInsec % 60), ViewFixtures.TextOf(timeView, "txtGameTimer"));
        foreach (MissionTarget target in model.MissionTargets)
        {
            if (target.Type == TargetType.Kills)
            {
                Assert.True(killView.gameObject.activeSelf);
                Assert.Equal(target.Target.ToString(), ViewFixtures.TextOf(killView, "txtTarget"));
            }
        }

        GameplayController.ReportEnemyDie();
        Assert.Equal("1/" + model.TargetKills, ViewFixtures.TextOf(killView, "txtProgress"));

        controller.PauseGame();
        Assert.True(pauseView.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        controller.KeepPlay();
        Assert.False(pauseView.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        // Reaching the last checkpoint wins; the victory view follows after the 3 s delay.
        goal.gameObject.SendMessage("OnTriggerEnter2D", new GameObject("Hero").AddComponent<BoxCollider2D>());
        Host.Run(3.5f);

        int evaluationStar = model.SummaryMissionResult();
        Assert.InRange(evaluationStar, 1, stars.Length - 1);
        Assert.True(victoryView.gameObject.activeSelf);
        Assert.False(hud.gameObject.activeSelf);
        for (int i = 0; i < stars.Length; i++)
        {
            Assert.Equal(i < evaluationStar, stars[i].activeSelf);
        }
        Assert.Equal(evaluationStar, DataManager.Instance.StoryDataManager.GetStagePoint(1, 1));
        Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void DecliningAnotherTryLosesTheGame()
    {
        ScriptableObjectData.GameplayConfig.GameMode = GameMode.Story;
        MakeGameplayScene();
        MakeCheckPoint(0, Vector3.zero);
        Host.Run(1.5f);

        moreTryView.EnableView(true);
        moreTryView.DeclineRevival();
        Host.Run(1.5f);

        Assert.False(moreTryView.gameObject.activeSelf);
        Assert.True(loseView.gameObject.activeSelf);
        Assert.False(victoryView.gameObject.activeSelf);
        Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void BuyingAnotherTryPaysTheRevivalCostAndGivesALife()
    {
        ScriptableObjectData.GameplayConfig.GameMode = GameMode.Story;
        MakeGameplayScene();
        MakeCheckPoint(0, Vector3.zero);
        Host.Run(1.5f);
        GameplayModel model = GameplayManager.Instance.Model;
        AssetStruct cost = ScriptableObjectData.GameConfig.RevivalCost(model.RevivalCount);
        int owned = DataManager.Instance.PlayerResourceManager.GetAsset(cost.AssetType, cost.AssetId);

        moreTryView.EnableView(true);
        moreTryView.RevivalByPurchase();

        // The revival itself follows 0.3 s later at the checkpoint and takes that life again.
        Assert.False(moreTryView.gameObject.activeSelf);
        Assert.Equal(owned - cost.Value, DataManager.Instance.PlayerResourceManager.GetAsset(cost.AssetType, cost.AssetId));
        Assert.Equal(1, model.PurchaseRevivalUsed);
        Assert.Equal((model.RegistedPlayerLife + 1).ToString(), ViewFixtures.TextOf(lifeView, "txtLife"));
    }
}
