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
        TowerModeController tower = TowerMenuFixtures.MakeTowerPanel(out FloorInfo floorInfo, out RectTransform floorAnchor);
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

internal static class TowerMenuFixtures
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
}
