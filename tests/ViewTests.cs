/*
 * Tests for the gameplay HUD, the victory view, the checkpoints and the menu views. Each test
 * builds its views as bare GameObjects with fixture helpers, fills their private fields by name
 * with Set, then drives them through a GameplayModel or direct calls. It checks the texts they
 * show and which objects are active. Static state, such as the checkpoint index and the game-over
 * event, is reset or observed inside the test that uses it.
 */
using System.Collections.Generic;
using SYTENEX.Entry;
using SYTENEX.Entry.Character;
using SYTENEX.Entry.Quest;
using SYTENEX.Entry.View;
using SYTENEX.Gameplay;
using SYTENEX.Gameplay.View;
using SYTENEX.Mission;
using SYTENEX.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CombatFixtures;
using static MenuFixtures;
using static MenuUi;

/// <summary>
/// A mission target as the StoryMission asset holds it.
/// </summary>
internal static class ViewFixtures
{
    /// <summary>
    /// Builds a MissionTarget of the given type and target value by writing its private fields, so
    /// tests can describe a mission without loading the StoryMission asset.
    /// </summary>
    public static MissionTarget Target(TargetType type, int target)
    {
        // The value is held as object so that both Set calls change the same instance. If
        // MissionTarget is a struct, the box is that instance and the cast below unboxes it with
        // both fields written; if it is a class, the cast only changes the reference type.
        object boxed = new MissionTarget();
        Set(boxed, "type", type);
        Set(boxed, "target", target);
        return (MissionTarget)boxed;
    }
}

/// <summary>
/// Each test gets a fresh HUD, because xUnit builds a new instance of the class, and so runs this
/// constructor, for every test.
/// </summary>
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
        // Each view and its Text children are added by name; the dataView later reaches the views
        // only through the fields written by Set below.
        dataView = Ui<GameplayDataView>(null, "HUD");
        timeView = Ui<TimeView>(null, "TimeView");
        Add<Text>(timeView, "txtGameTimer");
        Add<Text>(timeView, "txtTimeTarget");
        lifeView = Ui<LifeView>(null, "LifeView");
        Add<Text>(lifeView, "txtLife");
        HealthBar healthBar = Ui<HealthBar>(null, "HealthBar");
        Add<Image>(healthBar, "progress");
        killView = Ui<KillView>(null, "KillView");
        soulView = Ui<SoulView>(null, "SoulView");
        tokenView = Ui<TokenView>(null, "TokenView");
        foreach (Component counter in new Component[] { killView, soulView, tokenView })
        {
            Add<Text>(counter, "txtTarget");
            Add<Text>(counter, "txtProgress");
        }
        CollectedGoldView goldView = Ui<CollectedGoldView>(null, "CollectedGoldView");
        Add<Text>(goldView, "txtCollectedGold");

        // The field names do not always follow the types: the health bar goes into healthView and
        // the gold view into lootItemsView.
        Set(dataView, "timeView", timeView);
        Set(dataView, "lifeView", lifeView);
        Set(dataView, "healthView", healthBar);
        Set(dataView, "killView", killView);
        Set(dataView, "soulView", soulView);
        Set(dataView, "tokenView", tokenView);
        Set(dataView, "lootItemsView", goldView);
        // The four target views start hidden, so an active view in a test proves the code under
        // test showed it.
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
        // 75 seconds is expected to show as "01:15", and the 120 s target as "02:00".
        model.TimePassInsec = 75;

        dataView.UpdateViewOnStart(model);

        // Time as minutes:seconds; the life view is drawn for a LifeUsed target.
        Assert.True(timeView.gameObject.activeSelf);
        Assert.Equal("01:15", TextOf(timeView, "txtGameTimer"));
        Assert.Equal("02:00", TextOf(timeView, "txtTimeTarget"));
        Assert.True(killView.gameObject.activeSelf);
        Assert.Equal("10", TextOf(killView, "txtTarget"));
        Assert.Equal("3", TextOf(lifeView, "txtLife"));
        // There is no Soul target in this mission, so the soul view must stay hidden.
        Assert.False(soulView.gameObject.activeSelf);

        // The controller forwards each change of the model.
        model.Kills = 4;
        // 75 + 1 = 76 s, expected as "01:16".
        model.TimePassInsec++;
        // TargetKills is expected to come from the Kills target of 10, giving "4/10".
        dataView.UpdateKillsView(model.Kills, model.TargetKills);
        dataView.UpdateGameTimer(model.TimePassInsec);
        // One life spent out of the 3 registered leaves "2".
        dataView.UpdatePlayerLifeView(model.RegistedPlayerLife - 1);

        Assert.Equal("4/10", TextOf(killView, "txtProgress"));
        Assert.Equal("01:16", TextOf(timeView, "txtGameTimer"));
        Assert.Equal("2", TextOf(lifeView, "txtLife"));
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
        // Souls and tokens collected before the start must already show as progress: 2 of 5 and 1
        // of 3.
        model.AddCollectedSoul(2);
        model.AddCollectedToken(1);

        dataView.UpdateViewOnStart(model);

        Assert.True(soulView.gameObject.activeSelf);
        Assert.Equal("2/5", TextOf(soulView, "txtProgress"));
        Assert.True(tokenView.gameObject.activeSelf);
        Assert.Equal("3", TextOf(tokenView, "txtTarget"));
        Assert.Equal("1/3", TextOf(tokenView, "txtProgress"));
        // No Kills target, so the kill view stays hidden.
        Assert.False(killView.gameObject.activeSelf);

        // 2 + 1 = 3 souls collected, expected as "3/5".
        model.AddCollectedSoul(1);
        dataView.UpdateMissionSoulView(model.CollectedSoul, model.TargetSoul);
        Assert.Equal("3/5", TextOf(soulView, "txtProgress"));
    }

    [Fact]
    public void MissionInfoShowsOnlyTheTargetsOfTheMission()
    {
        // MissionInfoView shares the same four target views as the HUD.
        MissionInfoView info = Ui<MissionInfoView>(null, "MissionInfoView");
        Set(info, "timeView", timeView);
        Set(info, "soulView", soulView);
        Set(info, "tokenView", tokenView);
        Set(info, "killView", killView);
        // The kill and token views are shown first, so their hidden state afterwards proves the
        // update hides views whose target is not in the list.
        killView.EnableView(true);
        tokenView.EnableView(true);

        info.UpdateMissionInfoView(new List<MissionTarget>
        {
            ViewFixtures.Target(TargetType.Time, 90),
            ViewFixtures.Target(TargetType.Soul, 4),
        });

        Assert.True(timeView.gameObject.activeSelf);
        // 90 seconds is expected as "01:30".
        Assert.Equal("01:30", TextOf(timeView, "txtTimeTarget"));
        Assert.True(soulView.gameObject.activeSelf);
        Assert.Equal("4", TextOf(soulView, "txtTarget"));
        Assert.False(killView.gameObject.activeSelf);
        Assert.False(tokenView.gameObject.activeSelf);
    }
}

public class GameOverViewTests : EngineTest
{
    [Fact]
    public void VictoryViewLightsOneStarPerMetTarget()
    {
        VictoryView victory = Ui<VictoryView>(null, "VictoryView");
        var stars = new GameObject[3];
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i] = Obj(victory, "star" + i);
        }
        Set(victory, "stars", stars);
        // Starts hidden; EnableView(true) below must be what shows the view.
        victory.EnableView(false);

        // Time and souls are met, kills are not: 2 of 3 stars.
        var model = new GameplayModel();
        model.MissionTargets = new List<MissionTarget>
        {
            ViewFixtures.Target(TargetType.Time, 60),
            ViewFixtures.Target(TargetType.Kills, 5),
            ViewFixtures.Target(TargetType.Soul, 3),
        };
        // 50 s is within the 60 s limit and 3 of 3 souls is met, but 2 of 5 kills is not.
        model.TimePassInsec = 50;
        model.Kills = 2;
        model.AddCollectedSoul(3);

        victory.EnableView(true);
        victory.SumaryMission(model);

        Assert.True(victory.gameObject.activeSelf);
        Assert.True(stars[0].activeSelf);
        Assert.True(stars[1].activeSelf);
        // Stars light by the count of met targets rather than at each target's position: kills is
        // the second target, yet stars 0 and 1 are lit and star 2 is not.
        Assert.False(stars[2].activeSelf);
    }
}

public class CheckPointTests : EngineTest
{
    [Fact]
    public void ReachingCheckPointsMovesTheRevivalPointForwardAndTheLastOneWins()
    {
        // A new gameplay scene: OnAwake clears the checkpoints of the last one. The controller is
        // then dropped so that only this test listens to the game-over event.
        GameplayController controller = new GameObject("Gameplay").AddComponent<GameplayController>();
        Set(controller, "moreTryView", new GameObject("MoreTryView").AddComponent<MoreTryView>());
        controller.OnAwake();
        UnityEngine.Object.Destroy(controller.gameObject);
        // Destroy takes effect only at the end of a frame, so one step is run before the test
        // subscribes to the event.
        Host.Step(0.02f);
        var gameOvers = new List<(bool, int)>();
        GameplayController.onGameOver += (isWin, direction) => gameOvers.Add((isWin, direction));

        CheckPoint start = GameplayFixtures.MakeCheckPoint(0, new Vector3(0f, 0f, 0f));
        CheckPoint middle = GameplayFixtures.MakeCheckPoint(1, new Vector3(10f, 2f, 0f));
        // The extra -1 given to the last checkpoint is expected back as the direction in the
        // game-over event.
        CheckPoint last = GameplayFixtures.MakeCheckPoint(2, new Vector3(20f, 0f, 0f), -1);
        GameObject hero = new GameObject("Hero");
        BoxCollider2D heroBody = hero.AddComponent<BoxCollider2D>();

        middle.gameObject.SendMessage("OnTriggerEnter2D", heroBody);
        Assert.Equal(1, GameplayController.CheckPointIndex);
        // The checkpoint at (10, 2, 0) gives a revival point of (10, 2, -0.3), with only z offset.
        Assert.Equal(new Vector3(10f, 2f, -0.3f), GameplayController.GetCheckPointPosition());
        Assert.True(middle.GetComponentInChildren<ParticleSystem>().isPlaying);

        // Going back does not move the revival point back.
        start.gameObject.SendMessage("OnTriggerEnter2D", heroBody);
        Assert.Equal(1, GameplayController.CheckPointIndex);
        // Reaching an earlier checkpoint raises no game over either.
        Assert.Empty(gameOvers);

        last.gameObject.SendMessage("OnTriggerEnter2D", heroBody);
        // Only the last checkpoint ends the run, as a win with its direction.
        Assert.Equal(new[] { (true, -1) }, gameOvers);
    }
}

public class MenuViewTests : EngineTest
{
    [Fact]
    public void QuestSlotShowsProgressAndOffersTheClaimOnlyWhenTheTargetIsReached()
    {
        QuestSlotView slot = Ui<QuestSlotView>(null, "QuestSlotView");
        Text content = Add<Text>(slot, "txtQuestContent");
        Text process = Add<Text>(slot, "txtProcess");
        Add<Image>(slot, "imgProcess");
        GameObject btnClaim = Obj(slot, "btnClaim");
        GameObject claimedMark = Obj(slot, "claimedMark");
        var claimed = new List<QuestSlotView>();
        slot.onClaimQuestReward += claimed.Add;

        // "{0}" is filled with the target, 20, and progress reads as "5/20"; below the target,
        // neither the claim button nor the claimed mark shows.
        slot.UpdateProcessContent("Kill {0} enemies", 5, 20, false);
        Assert.Equal("Kill 20 enemies", content.text);
        Assert.Equal("5/20", process.text);
        Assert.False(btnClaim.activeSelf);
        Assert.False(claimedMark.activeSelf);

        // Progress 25 over target 20 is shown clamped as "20/20", and reaching the target offers
        // the claim.
        slot.UpdateProcessContent("Kill {0} enemies", 25, 20, false);
        Assert.Equal("20/20", process.text);
        Assert.True(btnClaim.activeSelf);
        // Claiming passes the slot itself to the listeners.
        slot.ClaimQuestReward();
        Assert.Equal(new[] { slot }, claimed);

        // Every target claimed.
        slot.UpdateProcessContent("Kill {0} enemies", 40, 40, true);
        // With every target claimed, the button gives way to the claimed mark.
        Assert.False(btnClaim.activeSelf);
        Assert.True(claimedMark.activeSelf);
    }

    [Fact]
    public void UpgradeButtonReportsClicksAndShowsItsLabel()
    {
        BtnUpgradeStat button = Ui<BtnUpgradeStat>(null, "BtnUpgradeStat");
        Text label = Add<Text>(button, "txtContent");
        AssetSlotView cost = Add<AssetSlotView>(button, "assetRequire");
        int clicks = 0;
        button.AddOnUpgradeListener(() => clicks++);

        // One click must reach the listener added above exactly once.
        button.OnUpgradeClicked();
        button.EnableAssetRequire(false);
        button.SetBtnContent("MAX", TextAnchor.MiddleCenter);

        Assert.Equal(1, clicks);
        Assert.False(cost.gameObject.activeSelf);
        Assert.Equal("MAX", label.text);
        Assert.Equal(TextAnchor.MiddleCenter, label.alignment);
    }

    [Fact]
    public void AssetSlotGivenFixedTextWhileHiddenShowsNoIcon()
    {
        GameObject panel = Ui<RectTransform>(null, "Panel").gameObject;
        AssetSlotView slot = AssetSlot(panel, "AssetSlot");
        // The icon is shown first, so the test can check that the fixed text hides it.
        slot.ShowAssetIcon(new SYTENEX.Data.AssetStruct(AssetType.Asset, 1, 5));
        // The fixed text is set while the panel is inactive, then the panel is shown again. After
        // this, the icon must still be hidden and the text must read "FREE".
        panel.SetActive(false);
        slot.ShowFixContentOnly("FREE");
        panel.SetActive(true);

        Assert.False(Get<Image>(slot, "assetIcon").gameObject.activeSelf);
        Assert.Equal("FREE", Amount(slot));
    }

    [Fact]
    public void CharacterPanelStartsOnTheStatsPanelAndSwitchesToCostumes()
    {
        // The three panel prefabs, as CharacterPanelController would instantiate them under itself;
        // only the stats panel is showing yet.
        CharacterPanelController panel = Inactive<CharacterPanelController>("CharacterPanel");
        BaseStatUpgrade stats = Add<BaseStatUpgrade>(panel, "baseStatUpgrade");
        SkinCharacterUI costume = Add<SkinCharacterUI>(panel, "costumeCharacter");
        costume.SetActive(false);
        // The weapon panel is added inactive, like the hidden costume panel.
        WeaponUpgrade weapon = Add<WeaponUpgrade>(panel, "weaponUpgrade", false);
        var toggles = new Toggle[3];
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i] = Ui<Toggle>(panel.gameObject, "toggle" + i);
        }
        Set(panel, "allToggle", toggles);

        // The panel becomes active only here, after all its parts are in place; the stats panel is
        // expected to be showing then.
        panel.gameObject.SetActive(true);

        Assert.True(stats.isActiveAndEnabled);

        // Turning on toggle 2 and calling OnSelectPanel is expected to show the costume panel and
        // hide the stats and weapon panels.
        toggles[2].isOn = true;
        panel.OnSelectPanel();

        Assert.False(stats.gameObject.activeSelf);
        Assert.True(costume.isActiveAndEnabled);
        Assert.False(weapon.gameObject.activeSelf);
    }
}
