using System;
using System.Collections.Generic;
using System.Linq;
using SYTENEX.Combat;
using SYTENEX.Data;
using SYTENEX.Data.Quest;
using SYTENEX.Entry;
using SYTENEX.Entry.Character;
using SYTENEX.Entry.Tower;
using SYTENEX.Gameplay;
using SYTENEX.Gameplay.Loot;
using SYTENEX.UI;
using UI.ScreenCover;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static CombatFixtures;
using static GameplayFixtures;

/// <summary>
/// J4 (gameplay side), J6, J7, J9, J19: a run of the Gameplay scene from its start to its game
/// over, on the stand-in engine.
/// </summary>
public class GameplayJobTests : EngineTest
{
    private const int Gold = ResourceConfig.GOLD_ID;
    private readonly List<string> loadedScenes = new List<string>();

    public GameplayJobTests()
    {
        SceneManager.sceneLoaded += (scene, mode) => loadedScenes.Add(scene.name);
    }

    [Fact]
    public void StartStoryMissionBuildsTheModelLoadsTheLevelAndStartsTheGame()
    {
        StartAnalytics();
        GameplayScene scene = Load(GameMode.Story, 1, 2);

        // Targets of chapter 1 mission 2 (StoryMission) and the story lives (GameConfig).
        Assert.Equal(300, scene.Model.TargetTimeInSec);
        Assert.Equal(10, scene.Model.TargetKills);
        Assert.Equal(3, scene.Model.TargetToken);
        Assert.Equal(3, scene.Model.RegistedPlayerLife);

        // The level loads on top; the camera stays off for 0.5 s, then InitGame runs.
        Host.Step(0.1f);
        Host.Step(0.1f);
        Assert.Contains("Chapter1_Stage2", loadedScenes);
        Assert.False(Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.enabled);
        Assert.Contains("FirebaseAnalytics.LogEvent PlayStage chapter=1 stage=2", Host.Log);
        Assert.False(scene.Canvas.enabled);

        // InitGame: the hero prefab is not written (SpawnHero's own null path), the HUD shows the
        // lives and the mission's targets; the canvas shows once the loading cover has faded out.
        Begin(scene, withHero: false);
        Assert.True(Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.enabled);
        Assert.Contains("Error: Cannot load mainHero", Host.Log);
        Assert.Equal("3", Text(scene, "LifeView/Life"));
        Assert.Equal("05:00", Text(scene, "TimeView/Target"));
        Assert.Equal("10", Text(scene, "KillView/Target"));
        Assert.True(scene.DataView.transform.Find("KillView").gameObject.activeSelf);
        Assert.True(scene.Canvas.enabled);
        AssertNoException();
    }

    [Fact]
    public void CheckpointsAreRevivalPointsAndAFallenHeroRevivesUntilTheTriesRunOut()
    {
        GameplayScene scene = Load(GameMode.Story, 1, 1);
        Begin(scene);
        Reach(scene, 1);
        Assert.Equal(1, GameplayController.CheckPointIndex);

        // A death revives the hero at the reached checkpoint 1 s later, with one try less.
        KillHero(scene);
        Assert.Equal(1, scene.Model.DieCount);
        Host.Run(1.1f);
        Assert.Equal(2, scene.Controller.PlayerTryLeft);
        Assert.Equal("2", Text(scene, "LifeView/Life"));
        Assert.Equal(scene.CheckPoints[1].transform.position.x, scene.Hero.Transform.position.x, 2);
        Assert.Equal(1f, scene.Hero.StatManager.HealthRate);

        // With no tries left the more-try view offers a revival for GameConfig's gold cost, and by
        // video while fewer revivals than MaxRevivalByVideo were used.
        DieAndWait(scene, 3);
        Assert.Equal(0, scene.Controller.PlayerTryLeft);
        Assert.True(scene.MoreTryView.gameObject.activeSelf);
        Assert.Equal("200", scene.MoreTryView.transform.Find("Price/Value").GetComponent<Text>().text);
        Assert.True(scene.MoreTryView.transform.Find("BtnVideo").gameObject.activeSelf);

        // Paying revives at the checkpoint with the tries refilled.
        int gold = DataManager.Instance.PlayerResourceManager.GetAsset(AssetType.Asset, Gold);
        scene.MoreTryView.RevivalByPurchase();
        Assert.False(scene.MoreTryView.gameObject.activeSelf);
        Assert.Equal(gold - 200, DataManager.Instance.PlayerResourceManager.GetAsset(AssetType.Asset, Gold));
        Host.Run(0.4f);
        Assert.Equal(3, scene.Controller.PlayerTryLeft);
        Assert.Equal(1, scene.Model.PurchaseRevivalUsed);
        Assert.True(scene.Hero.gameObject.activeSelf);

        // The next offer costs twice as much and has no video; declining loses the game.
        DieAndWait(scene, 4);
        Assert.Equal("400", scene.MoreTryView.transform.Find("Price/Value").GetComponent<Text>().text);
        Assert.False(scene.MoreTryView.transform.Find("BtnVideo").gameObject.activeSelf);
        scene.MoreTryView.DeclineRevival();
        Host.Run(1.1f);
        Assert.True(scene.LoseView.gameObject.activeSelf);
        Assert.False(scene.MoreTryView.gameObject.activeSelf);
        Assert.False(DataManager.Instance.StoryDataManager.IsStagePassed(1, 1));
        AssertNoException();
    }

    [Fact]
    public void VideoRevivalPlaysTheRewardedAdAndRevivesTheHero()
    {
        StartAnalytics();
        GameplayScene scene = Load(GameMode.Story, 1, 1);
        Begin(scene);
        // Without the ad service started no video is ready: a toast, and the offer stays.
        DieAndWait(scene, 4);
        SetStatic(typeof(AdsManager), "rewardBasedVideo", null);
        scene.MoreTryView.RevivalByVideo();
        Assert.Equal("Video is not ready!", MenuUi.Toast());
        Assert.True(scene.MoreTryView.gameObject.activeSelf);

        // The Main scene's AdsManager has started: the video plays to its end, then revives.
        StartAds();
        int gold = DataManager.Instance.PlayerResourceManager.GetAsset(AssetType.Asset, Gold);
        scene.MoreTryView.RevivalByVideo();
        Host.Run(0.5f);
        Assert.Contains("RewardBasedVideoAd shown: YOUR_REWARDED_AD_UNIT_ID", Host.Log);
        Assert.False(scene.MoreTryView.gameObject.activeSelf);
        Assert.Equal(1, scene.Model.VideoRevivelUsed);
        Assert.Equal(3, scene.Controller.PlayerTryLeft);
        Assert.True(scene.Hero.gameObject.activeSelf);
        Assert.Equal(gold, DataManager.Instance.PlayerResourceManager.GetAsset(AssetType.Asset, Gold));
        Assert.Contains("FirebaseAnalytics.LogEvent VideoRevival", Host.Log);
        AssertNoException();
    }

    [Fact]
    public void LootOfEnemiesAndBreakablesIsPickedUpAndSavedOnAWin()
    {
        GameplayScene scene = Load(GameMode.Story, 1, 1);
        Begin(scene);
        EnemyComponentManager enemy = MakeEnemy(new Vector3(4f, 0f, 0f));
        // The enemy prefab holds a LootComponent, found by the enemy's Awake.
        Set(enemy, "lootComponent", enemy.gameObject.AddComponent<LootComponent>());
        BreakableItem crate = MakeBreakable(new Vector3(6f, 0f, 0f));
        Host.Run(0.1f);

        // Each drop is one roll of the story table (GameLootConfig's default for mission 1),
        // worth the row's base value.
        UnityEngine.Random.InitState(7);
        enemy.StatManager.GetDamaged(new Damage { value = 1e6f });
        crate.GetDamaged(new Damage { value = 10f });
        Assert.Equal(1, scene.Model.Kills);
        Assert.False(crate.gameObject.activeSelf);
        LootItem[] drops = UnityEngine.Object.FindObjectsOfType<LootItem>();
        Assert.Equal(2, drops.Length);
        LootData table = ScriptableObjectData.GameLootConfig.GetStoryLootData(1, 1);
        Dictionary<(AssetType, int), int> gains = new Dictionary<(AssetType, int), int>();
        foreach (LootItem drop in drops)
        {
            AssetStruct asset = drop.GetLootItem();
            Assert.Contains(table.LootItems, row => SameAsset(row.AssetStruct, asset) && row.BaseValue == asset.Value);
            gains[(asset.AssetType, asset.AssetId)] = gains.GetValueOrDefault((asset.AssetType, asset.AssetId)) + asset.Value;
        }
        Dictionary<(AssetType, int), int> before = gains.Keys.ToDictionary(k => k, k => Held(k));

        // The hero touches them: the model holds them, the HUD counts them, nothing is saved yet.
        Host.Run(0.3f);
        foreach (LootItem drop in drops)
        {
            drop.gameObject.SendMessage("OnTriggerEnter2D", scene.Hero.GetComponent<BoxCollider2D>());
        }
        Assert.All(drops, drop => Assert.False(drop.gameObject.activeSelf));
        Assert.Equal(gains, scene.Model.LootItems.ToDictionary(a => (a.AssetType, a.AssetId), a => a.Value));
        Assert.Equal(gains.Count.ToString(), Text(scene, "LootView/Count"));
        Assert.All(gains.Keys, k => Assert.Equal(before[k], Held(k)));

        // Reaching the last checkpoint wins and saves the loot to the player's file.
        Reach(scene, 2);
        PlayerResourceManager saved = new PlayerResourceManager();
        saved.LoadData();
        Assert.All(gains, gain => Assert.Equal(before[gain.Key] + gain.Value, saved.GetAsset(gain.Key.Item1, gain.Key.Item2)));
        AssertNoException();
    }

    [Fact]
    public void ATowerRunDropsFromTheFloorsTable()
    {
        GameplayScene scene = Load(GameMode.Tower, towerLevel: 2);
        Begin(scene);
        LootData table = GameLootConfig.GetTowerLootConfig(2);
        for (int seed = 0; seed < 5; seed++)
        {
            UnityEngine.Random.InitState(seed);
            MakeBreakable(Vector3.zero).GetDamaged(new Damage { value = 10f });
        }
        LootItem[] drops = UnityEngine.Object.FindObjectsOfType<LootItem>();
        Assert.NotEmpty(drops);
        Assert.All(drops, drop => Assert.Contains(table.LootItems,
            row => SameAsset(row.AssetStruct, drop.GetLootItem()) && row.BaseValue == drop.GetLootItem().Value));
        Assert.Contains(drops, drop => drop.GetLootItem().AssetId == Gold && drop.GetLootItem().Value == 100);
        AssertNoException();
    }

    [Fact]
    public void StoryWinRecordsTheStarsQuestsAndAnalyticsThenNextMissionLoadsTheNextStage()
    {
        StartAnalytics();
        GameplayScene scene = Load(GameMode.Story, 1, 1);
        Begin(scene);
        for (int i = 0; i < 10; i++)
        {
            GameplayController.ReportEnemyDie();
        }

        // The last checkpoint wins: time and kills met, tokens not, so 2 stars.
        Reach(scene, 2);
        Assert.Equal(2, DataManager.Instance.StoryDataManager.GetStagePoint(1, 1));
        Assert.Equal(1, DataManager.Instance.DailyQuestManager.GetQuestProcess(QuestId.ClearStory));
        Assert.Equal(10, DataManager.Instance.DailyQuestManager.GetQuestProcess(QuestId.KillEnemy));
        Assert.Contains(Host.Log, l => l.StartsWith("FirebaseAnalytics.LogEvent StageResult chapter=1 stage=1 result=win die=0"));
        Host.Run(2.9f);
        Assert.False(scene.VictoryView.gameObject.activeSelf);
        Host.Run(0.2f);
        Assert.True(scene.VictoryView.gameObject.activeSelf);
        Assert.Equal(new[] { true, true, false }, Stars(scene));
        Assert.False(scene.DataView.gameObject.activeSelf);

        // Next mission: stage 2 is open now, so the Gameplay scene loads again for it.
        scene.Controller.NextMission();
        Host.Run(0.3f);
        Assert.Equal(2, ScriptableObjectData.GameplayConfig.MissionId);
        Assert.Equal("Gameplay", loadedScenes.Last());
        Assert.True(scene.Manager == null);
        AssertNoException();
    }

    [Fact]
    public void TowerWinGrantsTheFirstClearRewardOnlyOnceAndRaisesTheHighestFloor()
    {
        StartAnalytics();
        DataManager.Instance.TowerDataManager.AchieveTowerLevel(1);
        GameplayScene scene = Load(GameMode.Tower, towerLevel: 2);
        Begin(scene);
        Assert.Contains("Tower", loadedScenes);
        Assert.Equal(1, scene.Model.RegistedPlayerLife);

        // What TowerEnemySpawner calls once the last wave is cleared.
        List<AssetStruct> rewards = TowerRewardConfig.GetClearReward(2);
        int[] before = rewards.Select(Held).ToArray();
        scene.Controller.ClearTower();
        Assert.Equal(before.Select((held, i) => held + rewards[i].Value), rewards.Select(Held));
        Assert.Equal(2, DataManager.Instance.TowerDataManager.FirstClearHighestLevel);
        Assert.Contains("FirebaseAnalytics.LogEvent FirstClearTower tower=2", Host.Log);
        Assert.Equal(1, DataManager.Instance.DailyQuestManager.GetQuestProcess(QuestId.ClearTower));
        Transform listed = scene.VictoryView.transform.Find("Rewards");
        Assert.Equal(rewards.Count, listed.childCount);
        Assert.Equal(rewards[0].Value.ToString("N0"), MenuUi.Amount(listed.GetChild(0).GetComponent<AssetSlotView>()));
        Host.Run(3.1f);
        Assert.True(scene.VictoryView.gameObject.activeSelf);

        // Clearing the same floor again lists the rewards but grants nothing.
        scene.Controller.Retry();
        Host.Run(0.3f);
        scene = Build();
        Begin(scene);
        scene.Controller.ClearTower();
        Assert.Equal(before.Select((held, i) => held + rewards[i].Value), rewards.Select(Held));
        Assert.Equal(rewards.Count, scene.VictoryView.transform.Find("Rewards").childCount);
        AssertNoException();
    }

    [Fact]
    public void TryWeaponRunsTheLockedWeaponBoostedAndReturnsToMainWithoutRewards()
    {
        FreshConfigs();
        ScriptableObjectData.GameplayConfig.GameMode = GameMode.Story;
        MenuUi.MakeScreenCover();
        // The menu: the character panel shows the locked spear (its selection set as WeaponUpgrade's
        // Awake leaves it; the rest of the panel is the character panel's job) and its Try button
        // asks to confirm.
        GameObject entry = new GameObject("EntryController");
        entry.AddComponent<Canvas>();
        entry.AddComponent<EntryController>();
        GameObject panel = new GameObject("CharacterPanel");
        GameObject upgradeObject = Child(panel, "WeaponUpgrade").gameObject;
        upgradeObject.SetActive(false);
        WeaponUpgrade upgrade = upgradeObject.AddComponent<WeaponUpgrade>();
        Set(upgrade, "selectedWeaponType", WeaponType.Spear);
        Set(upgrade, "btnTryWeapon", new GameObject("BtnTry"));
        Assert.False(DataManager.Instance.WeaponDataManager.IsWeaponAvailable(WeaponType.Spear, 0));
        int gold = DataManager.Instance.PlayerResourceManager.GetAsset(AssetType.Asset, Gold);

        upgrade.TrySelectedWeapon();
        MenuUi.Cover<ConfirmCover>().OnAccept();
        GameplayConfig config = ScriptableObjectData.GameplayConfig;
        Assert.Equal(GameMode.TryWeapon, config.GameMode);
        Assert.Equal(WeaponType.Spear, config.WeaponType);
        Assert.Equal(3, config.TowerLevel);
        Assert.False(panel.activeSelf);
        Host.Run(2.3f);
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);

        // The Gameplay scene runs floor 3 of the tower; the hero (prefab not written, SpawnHero's
        // null path) gets max-level stats and 100 times the hp.
        GameplayScene scene = Build();
        Begin(scene, withHero: false);
        Assert.Contains("Tower", loadedScenes);
        HeroStatManager stats = new GameObject("HeroStats").AddComponent<HeroStatManager>();
        stats.OnStart();
        Stats max = DataManager.Instance.HeroDataManager.GetHeroStatsAtMaxLevelProperties(0, 5);
        Assert.Equal(max.hp * 100, stats.CurrentStats.hp);
        Assert.Equal(max.atk, stats.CurrentStats.atk);

        // A cleared floor saves nothing and goes back to "Main" behind the loading cover.
        scene.Controller.ClearTower();
        Host.Run(3.1f);
        Assert.False(scene.VictoryView.gameObject.activeSelf);
        Host.Run(1.5f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal(ModePanel.None, MainMenuController.ModePanel);
        Assert.Equal(0, DataManager.Instance.TowerDataManager.FirstClearHighestLevel);
        Assert.Equal(gold, DataManager.Instance.PlayerResourceManager.GetAsset(AssetType.Asset, Gold));
        Assert.False(DataManager.Instance.WeaponDataManager.IsWeaponAvailable(WeaponType.Spear, 0));
        AssertNoException();
    }

    [Fact]
    public void InterstitialShowsAfterTheGameOverDelayOnceStage3IsPassed()
    {
        DataManager.Instance.StoryDataManager.RecordStagePoint(1, 3, 1);
        AllowInterstitial();
        GameplayScene scene = Load(GameMode.Story, 1, 4);
        Begin(scene);
        // Requested 2 s into the run.
        Host.Run(2f);
        Assert.True(AdsManager.IsInterstitialAdAvailable());

        Reach(scene, 2);
        Host.Run(3.1f);
        Assert.Contains("InterstitialAd shown: YOUR_INTERSTITIAL_AD_UNIT_ID", Host.Log);
        // The victory view waits one more second after the ad.
        Assert.False(scene.VictoryView.gameObject.activeSelf);
        Host.Run(1f);
        Assert.True(scene.VictoryView.gameObject.activeSelf);

        // The next one is not even requested within 300 s of this one's close.
        scene.Controller.Retry();
        Host.Run(0.3f);
        Begin(Build());
        Host.Run(2f);
        Assert.False(AdsManager.IsInterstitialAdAvailable());
        AssertNoException();
    }

    [Theory]
    [InlineData("purchase user")]
    [InlineData("try weapon")]
    [InlineData("stage 3 not passed")]
    public void InterstitialIsNotShownToPurchaseUsersInTryWeaponOrBeforeStage3(string condition)
    {
        if (condition != "stage 3 not passed")
        {
            DataManager.Instance.StoryDataManager.RecordStagePoint(1, 3, 1);
        }
        DataManager.Instance.UserManager.IsPurchaseUser = condition == "purchase user";
        AllowInterstitial();
        GameplayScene scene = Load(condition == "try weapon" ? GameMode.TryWeapon : GameMode.Story, 1, 4);
        Begin(scene);
        Host.Run(2f);
        // A purchase user gets no request at all; the others have one loaded.
        Assert.Equal(condition != "purchase user", AdsManager.IsInterstitialAdAvailable());
        if (condition == "try weapon")
        {
            scene.Controller.ClearTower();
        }
        else
        {
            Reach(scene, 2);
        }
        Host.Run(4.5f);
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("InterstitialAd shown"));
        AssertNoException();
    }

    [Fact]
    public void ALostRunSavesNoLootAndNoStarsButCountsItsKills()
    {
        StartAnalytics();
        GameplayScene scene = Load(GameMode.Story, 1, 1);
        Begin(scene);
        GameplayController.ReportEnemyDie();
        AssetStruct gold = new AssetStruct(AssetType.Asset, Gold, 50);
        int before = Held(gold);
        Assert.True(scene.Model.AddLootedItem(gold));

        DieAndWait(scene, 4);
        scene.MoreTryView.DeclineRevival();
        Assert.Contains(Host.Log, l => l.StartsWith("FirebaseAnalytics.LogEvent StageResult chapter=1 stage=1 result=lose die=4"));
        Host.Run(1.1f);
        Assert.True(scene.LoseView.gameObject.activeSelf);
        Assert.False(scene.VictoryView.gameObject.activeSelf);
        Assert.Equal(before, Held(gold));
        Assert.Equal(0, DataManager.Instance.StoryDataManager.GetStagePoint(1, 1));
        Assert.Equal(0, DataManager.Instance.DailyQuestManager.GetQuestProcess(QuestId.ClearStory));
        Assert.Equal(1, DataManager.Instance.DailyQuestManager.GetQuestProcess(QuestId.KillEnemy));
        AssertNoException();
    }

    [Fact]
    public void StarsCountTheMetTargetsAndAReplayKeepsTheBest()
    {
        DataManager.Instance.StoryDataManager.RecordStagePoint(1, 1, 3);
        GameplayScene scene = Load(GameMode.Story, 1, 1);
        Begin(scene);
        // Over the time target, no kills, no tokens: 0 stars this run.
        scene.Model.TimePassInsec = 301;
        Reach(scene, 2);
        Host.Run(3.1f);
        Assert.Equal(new[] { false, false, false }, Stars(scene));
        Assert.Equal(3, DataManager.Instance.StoryDataManager.GetStagePoint(1, 1));
        AssertNoException();
    }

    [Fact]
    public void RevivalCostRisesFromGoldToGemsAndAnUnpaidRevivalKeepsTheOfferOpen()
    {
        GameplayScene scene = Load(GameMode.Story, 1, 1);
        Begin(scene);
        GameConfig config = ScriptableObjectData.GameConfig;
        Assert.Equal(new[] { (Gold, 200), (Gold, 400), (ResourceConfig.GEM_ID, 20), (ResourceConfig.GEM_ID, 30) },
            Enumerable.Range(0, 4).Select(used => (config.RevivalCost(used).AssetId, config.RevivalCost(used).Value)));

        DataManager.Instance.PlayerResourceManager.ConsumeAsset(new AssetStruct(AssetType.Asset, Gold,
            DataManager.Instance.PlayerResourceManager.GetAsset(AssetType.Asset, Gold) - 100));
        DieAndWait(scene, 4);
        scene.MoreTryView.RevivalByPurchase();
        Host.Run(0.5f);
        Assert.True(scene.MoreTryView.gameObject.activeSelf);
        Assert.Equal(0, scene.Model.PurchaseRevivalUsed);
        Assert.Equal(100, DataManager.Instance.PlayerResourceManager.GetAsset(AssetType.Asset, Gold));
        Assert.False(scene.LoseView.gameObject.activeSelf);
        AssertNoException();
    }

    [Fact]
    public void TheThirdRevivalIsPaidInGemsAndAfterMaxRevivalsTheGameEndsWithoutAnOffer()
    {
        GameplayScene scene = Load(GameMode.Story, 1, 1);
        Begin(scene);
        for (int i = 0; i < 3; i++)
        {
            DieAndWait(scene, 4);
            scene.MoreTryView.RevivalByPurchase();
            Host.Run(0.4f);
        }
        Assert.Equal(1000 - 200 - 400, DataManager.Instance.PlayerResourceManager.GetAsset(AssetType.Asset, Gold));
        Assert.Equal(50 - 20, DataManager.Instance.PlayerResourceManager.GetAsset(AssetType.Asset, ResourceConfig.GEM_ID));

        // MaxRevivalCount (3) used: out of tries, the game is lost with no offer.
        DieAndWait(scene, 4);
        Assert.False(scene.MoreTryView.gameObject.activeSelf);
        Assert.True(scene.LoseView.gameObject.activeSelf);
        AssertNoException();
    }

    [Fact]
    public void GameOverButtonsRetryGoBackAMissionOrLeaveForTheMenu()
    {
        // Last mission on mission 2: mission 1 is open, so the scene loads again for it.
        GameplayScene scene = Load(GameMode.Story, 1, 2);
        Begin(scene);
        scene.Controller.LastMission();
        Host.Step(0.1f);
        Assert.Equal(1, ScriptableObjectData.GameplayConfig.MissionId);
        Assert.Equal("Gameplay", loadedScenes.Last());
        Assert.True(scene.Manager == null);

        // Retry reloads the same mission behind the loading cover.
        scene = Build();
        Begin(scene);
        int loads = loadedScenes.Count;
        scene.Controller.Retry();
        Host.Run(0.3f);
        Assert.Equal("Gameplay", loadedScenes[loads]);
        Assert.Equal(1, ScriptableObjectData.GameplayConfig.MissionId);

        // Next mission while mission 2 is still locked leaves for the menu.
        scene = Build();
        Begin(scene);
        scene.Controller.NextMission();
        Host.Run(0.3f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        // So does next on the chapter's last stage, open or not.
        DataManager.Instance.StoryDataManager.RecordStagePoint(1, 11, 1);
        scene = Load(GameMode.Story, 1, 12);
        Begin(scene);
        scene.Controller.NextMission();
        Host.Run(0.3f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);

        // Back to menu (pause, victory or lose view) keeps the menu's mode panel.
        scene = Load(GameMode.Story, 1, 1);
        Begin(scene);
        MainMenuController.ModePanel = ModePanel.Story;
        scene.Controller.BackToMenu(false);
        Host.Step(0.1f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal(ModePanel.Story, MainMenuController.ModePanel);
        AssertNoException();
    }

    [Fact]
    public void LeavingForTheMenuDuringAnAmbushTakesItsWaveAlong()
    {
        GameplayScene scene = Load(GameMode.Story, 1, 1);
        Begin(scene);
        // An ambush point and an ambush area whose waves are two enemies, 0.5 s and 1 s apart.
        AmbushPoint point = new GameObject("AmbushPoint").AddComponent<AmbushPoint>();
        Set(point, "ambushWave", LevelFixtures.Wave(0.5f, 1f));
        Set(point, "spawnShakePreset", ScriptableObject.CreateInstance<Com.LuisPedroFonseca.ProCamera2D.ShakePreset>());
        point.SendMessage("OnTriggerEnter2D", SoftBody(scene.Hero));
        GameObject areaObject = new GameObject("ClampAmbushArea");
        areaObject.SetActive(false);
        ClampAmbushArea area = areaObject.AddComponent<ClampAmbushArea>();
        Set(area, "ambushWave", LevelFixtures.Wave(0.5f, 1f));
        Set(area, "spawnShakePreset", ScriptableObject.CreateInstance<Com.LuisPedroFonseca.ProCamera2D.ShakePreset>());
        foreach (string part in new[] { "leftWall", "rightWall" })
        {
            Set(area, part, Child(areaObject, part, Vector3.zero));
        }
        foreach (string part in new[] { "leftWallVisual", "rightWallVisual" })
        {
            Set(area, part, Child(areaObject, part, Vector3.zero).gameObject.AddComponent<Spine.Unity.SkeletonAnimation>());
        }
        areaObject.SetActive(true);
        areaObject.SendMessage("OnTriggerEnter2D", SoftBody(scene.Hero));
        Host.Run(0.6f);
        Assert.Equal(2, LevelFixtures.AliveEnemies().Length);

        // Back to the menu (the pause panel) before the second enemies: none follows into Main.
        scene.Controller.BackToMenu(false);
        Host.Run(1.5f);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Empty(LevelFixtures.AliveEnemies());
        AssertNoException();
    }

    private static void Reach(GameplayScene scene, int index)
    {
        scene.CheckPoints[index].gameObject.SendMessage("OnTriggerEnter2D", scene.Hero.GetComponent<BoxCollider2D>());
    }

    private static void DieAndWait(GameplayScene scene, int times)
    {
        for (int i = 0; i < times; i++)
        {
            KillHero(scene);
            Host.Run(1.1f);
        }
    }

    private static string Text(GameplayScene scene, string path)
    {
        return scene.DataView.transform.Find(path).GetComponent<Text>().text;
    }

    private static bool[] Stars(GameplayScene scene)
    {
        return Get<GameObject[]>(scene.VictoryView, "stars").Select(star => star.activeSelf).ToArray();
    }

    private static int Held(AssetStruct asset)
    {
        return Held((asset.AssetType, asset.AssetId));
    }

    private static int Held((AssetType type, int id) asset)
    {
        return DataManager.Instance.PlayerResourceManager.GetAsset(asset.type, asset.id);
    }

    private static bool SameAsset(AssetStruct a, AssetStruct b)
    {
        return a.AssetType == b.AssetType && a.AssetId == b.AssetId;
    }

    private static BreakableItem MakeBreakable(Vector3 position)
    {
        GameObject go = new GameObject("Crate");
        go.SetActive(false);
        go.transform.position = position;
        BreakableItem crate = go.AddComponent<BreakableItem>();
        Set(crate, "objectCollider", go.AddComponent<BoxCollider2D>());
        Set(crate, "fxBrokeItem", new SYTENEX.Common.Pooling.ObjectPoolItem());
        Set(crate, "originHealth", 10f);
        go.AddComponent<LootComponent>();
        go.SetActive(true);
        return crate;
    }

    /// <summary>
    /// More than 300 s (real time) have passed since the last interstitial, and none is loaded.
    /// </summary>
    private static void AllowInterstitial()
    {
        SetStatic(typeof(AdsManager), "nextRefreshInterAd", DateTime.MinValue);
        SetStatic(typeof(AdsManager), "interstitial", null);
    }
}
