using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using SYTENEX.Combat;
using SYTENEX.Common.Pooling;
using SYTENEX.Data;
using SYTENEX.Gameplay;
using SYTENEX.Gameplay.Loot;
using SYTENEX.Gameplay.View;
using SYTENEX.UI;
using TMPro;
using UI.ScreenCover;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static CombatFixtures;

/// <summary>
/// The Gameplay scene and a level, built from the project's own classes on the stand-in engine:
/// the host's part that the scene, the level and the prefabs would do. Use: Load (the menu's
/// GameplayConfig set up and scene "Gameplay" loaded), then Begin (the level load completes and
/// GameplayController.InitGame runs; the hero prefab is not written, so SpawnHero's own null path
/// runs and the hero is handed in as the prefab would have been).
/// </summary>
public static class GameplayFixtures
{
    public const float CheckPointSpacing = 10f;

    public sealed class GameplayScene
    {
        public GameplayManager Manager;
        public GameplayController Controller;
        public InputManager Input;
        public KeyboardInput Keyboard;
        public TouchInput Touch;
        public GameplayDataView DataView;
        public PauseView PauseView;
        public VictoryView VictoryView;
        public LoseView LoseView;
        public MoreTryView MoreTryView;
        public DartsChargerView DartsChargerView;
        public TowerEnemySpawner TowerSpawner;
        public Canvas Canvas;
        public SpawnPositionManager SpawnPoints;
        public List<CheckPoint> CheckPoints = new List<CheckPoint>();
        public HeroComponentManager Hero;

        public GameplayModel Model => Manager.Model;
    }

    /// <summary>
    /// Each test is a fresh run of the game: the cached config assets are dropped so they are read
    /// again from src/Resources (the run's GameplayConfig is changed at run time).
    /// </summary>
    public static void FreshConfigs()
    {
        foreach (FieldInfo field in typeof(ScriptableObjectData).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            if (typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(null, null);
            }
            else if (field.GetValue(null) is IDictionary cache)
            {
                cache.Clear();
            }
        }
    }

    /// <summary>
    /// GameplayConfig set up as the menu leaves it (fresh from the data, then mode, chapter,
    /// mission, floor), the persistent ScreenCover, then scene "Gameplay" loaded and built.
    /// </summary>
    public static GameplayScene Load(GameMode mode = GameMode.Story, int chapter = 1, int mission = 1, int towerLevel = 1,
        int checkPoints = 3)
    {
        FreshConfigs();
        GameplayConfig config = ScriptableObjectData.GameplayConfig;
        config.GameMode = mode;
        config.ChapterId = chapter;
        config.MissionId = mission;
        config.TowerLevel = towerLevel;
        if (UnityEngine.Object.FindObjectOfType<ScreenCover>() == null)
        {
            MakeScreenCover();
        }
        SceneManager.LoadScene("Gameplay");
        return Build(checkPoints);
    }

    /// <summary>
    /// The content of the Gameplay scene, once it is the active scene, for the run GameplayConfig
    /// holds, and of the level loaded on top: ground, checkPoints checkpoints 0..n-1 every
    /// CheckPointSpacing units, and in a tower run the "Respawn" spawn points. GameplayManager.Awake
    /// has run.
    /// </summary>
    public static GameplayScene Build(int checkPoints = 3)
    {
        GameMode mode = ScriptableObjectData.GameplayConfig.GameMode;
        GivePools();

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
        camera.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DShake>();

        GameObject eventSystem = new GameObject("EventSystem");
        eventSystem.AddComponent<EventSystem>();
        eventSystem.AddComponent<GameEventSysten>();

        GameplayScene scene = new GameplayScene();
        GameObject root = new GameObject("GameplayManager");
        root.SetActive(false);
        scene.Controller = root.AddComponent<GameplayController>();
        root.AddComponent<CombatEffectManager>();
        root.AddComponent<LootController>();
        scene.Input = MakeInputManager(root, scene);
        Child<GameplayAudioListener>(root, "AudioListener").enabled = false;
        MakeViews(root, scene);
        scene.TowerSpawner = MakeTowerSpawner(root);
        Set(scene.Controller, "towerEnemySpawner", scene.TowerSpawner);
        scene.Manager = root.AddComponent<GameplayManager>();
        root.SetActive(true);

        // The level, loaded on top once GameplayManager has reset the checkpoint registry.
        MakeGround();
        for (int i = 0; i < checkPoints; i++)
        {
            GameObject cp = new GameObject("CheckPoint" + i);
            cp.SetActive(false);
            cp.transform.position = new Vector3(i * CheckPointSpacing, 0f, 0f);
            cp.AddComponent<BoxCollider2D>().isTrigger = true;
            CheckPoint checkPoint = cp.AddComponent<CheckPoint>();
            Set(checkPoint, "index", i);
            Set(checkPoint, "fxActive", cp.AddComponent<ParticleSystem>());
            cp.SetActive(true);
            scene.CheckPoints.Add(checkPoint);
        }
        if (mode == GameMode.Tower || mode == GameMode.TryWeapon)
        {
            GameObject spawnPoints = new GameObject("SpawnPositionManager");
            spawnPoints.tag = "Respawn";
            scene.SpawnPoints = spawnPoints.AddComponent<SpawnPositionManager>();
            foreach (string point in new[] { "ground1Pos", "ground2Pos", "ground3Pos", "above1Pos", "above2Pos", "above3Pos" })
            {
                Transform at = new GameObject(point).transform;
                at.SetParent(spawnPoints.transform);
                Set(scene.SpawnPoints, point, at);
            }
            // Far from the hero: the waves' enemies sleep there unless a test moves the points
            // before Begin.
            spawnPoints.transform.position = new Vector3(100f, 0f, 0f);
        }
        return scene;
    }

    /// <summary>
    /// Runs until the level has loaded, InitGame has run (0.5 s after the load) and the loading
    /// cover is gone, then hands in the hero (CombatFixtures.MakeHero, one melee attack) at the
    /// current checkpoint.
    /// </summary>
    public static void Begin(GameplayScene scene, bool withHero = true, float hp = 1000f)
    {
        Host.Run(0.7f);
        if (withHero)
        {
            HandHero(scene, hp);
        }
    }

    /// <summary>
    /// What SpawnHero does with the instance of the hero prefab: the hero (InitAwake and Intro run
    /// in MakeHero) at the current checkpoint, followed by the camera and the audio listener, its
    /// health shown, its hits and its death reported to the controller.
    /// </summary>
    public static HeroComponentManager HandHero(GameplayScene scene, float hp = 1000f)
    {
        HeroComponentManager hero = MakeHero(GameplayController.GetCheckPointPosition(), scene.Input, hp, 100f,
            typeof(HeroDefaultMeleeAttack));
        GameplayController controller = scene.Controller;
        hero.StatManager.onHealthChanged += scene.DataView.UpdatePlayerHealthView;
        Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.AddCameraTarget(hero.Transform, 1, 1, 0, new Vector2(0, 1.5f));
        hero.StatManager.AddRunOutOfHealthListener((Action)Delegate.CreateDelegate(typeof(Action), controller, "OnHeroDie"));
        hero.StatManager.AddOnHitListener((Action<int>)Delegate.CreateDelegate(typeof(Action<int>), controller, "OnHeroBeHit"));
        controller.GetComponentInChildren<GameplayAudioListener>(true).Init(hero.Transform);
        scene.Hero = hero;
        return hero;
    }

    /// <summary>
    /// A hit that empties the hero's health.
    /// </summary>
    public static void KillHero(GameplayScene scene)
    {
        scene.Hero.StatManager.GetDamaged(new Damage { value = 1e9f });
    }

    /// <summary>
    /// The persistent ScreenCover that "Prefab/ScreenCover" would give: its loading, toast,
    /// process, confirm, notify and claim-rewards covers, registered by its own Awake. As at an
    /// app start, its static show handlers hold no cover of an earlier test.
    /// </summary>
    public static ScreenCover MakeScreenCover()
    {
        foreach (FieldInfo field in typeof(ScreenCover).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            if (typeof(Delegate).IsAssignableFrom(field.FieldType))
            {
                field.SetValue(null, null);
            }
        }
        GameObject root = new GameObject("ScreenCover");
        root.SetActive(false);
        root.AddComponent<Canvas>();
        ScreenCover cover = root.AddComponent<ScreenCover>();

        LoadingCover loading = Child<LoadingCover>(root, "LoadingCover");
        Set(loading, "canvasGroup", loading.gameObject.AddComponent<CanvasGroup>());
        Set(loading, "imageLoading", Child<Image>(loading.gameObject, "Image"));
        Set(loading, "textTip", Child<Text>(loading.gameObject, "Tip"));
        Set(cover, "loadingCover", loading);

        ToastMessage toast = Child<ToastMessage>(root, "Toast");
        toast.textMessage = Child<Text>(toast.gameObject, "Text");
        Set(toast, "groupMessage", toast.gameObject.AddComponent<CanvasGroup>());
        Set(cover, "toastMessage", toast);

        ProcessCover process = Child<ProcessCover>(root, "ProcessCover");
        Set(process, "messageText", Child<Text>(process.gameObject, "Text"));
        Set(cover, "processCover", process);

        ConfirmCover confirm = Child<ConfirmCover>(root, "ConfirmCover");
        Set(confirm, "txtTittle", Child<Text>(confirm.gameObject, "Title"));
        Set(confirm, "txtContent", Child<Text>(confirm.gameObject, "Content"));
        Set(cover, "confirmCover", confirm);

        NotifyCover notify = Child<NotifyCover>(root, "NotifyCover");
        Set(notify, "txtTittle", Child<Text>(notify.gameObject, "Title"));
        Set(notify, "txtContent", Child<Text>(notify.gameObject, "Content"));
        Set(cover, "notifyCover", notify);

        ClaimRewardsCover claim = Child<ClaimRewardsCover>(root, "ClaimRewardsCover");
        Set(claim, "root", Child<RectTransform>(claim.gameObject, "Root"));
        Set(claim, "fxClaim", claim.gameObject.AddComponent<ParticleSystem>());
        Set(cover, "claimRewardsCover", claim);

        foreach (Transform child in root.transform)
        {
            child.gameObject.SetActive(false);
        }
        root.SetActive(true);
        return cover;
    }

    /// <summary>
    /// The prefabs the config assets point at, which the level preloads: status bars, damage and
    /// loot texts and loot items (GameplayPrefabs), and the asset slots of DontDestroyObjectItem.
    /// </summary>
    private static void GivePools()
    {
        GiveStatusBars();
        GameplayPrefabs prefabs = ScriptableObjectData.GameplayPrefabs;

        GameObject textLog = Prefab("TextLog");
        CombatTextLog log = textLog.AddComponent<CombatTextLog>();
        Set(log, "animator", textLog.AddComponent<Animator>());
        Set(log, "textLog", textLog.AddComponent<TextMeshPro>());
        Set(prefabs, "textLogPoolItem", new ObjectPoolItem { poolItem = textLog });

        GameObject loot = Prefab("LootItem");
        LootItem lootItem = loot.AddComponent<LootItem>();
        BoxCollider2D border = loot.AddComponent<BoxCollider2D>();
        border.isTrigger = true;
        Set(lootItem, "type", SYTENEX.Segment.SegmentObjectType.LootItem);
        Set(lootItem, "boder", border);
        Set(lootItem, "lootItemVisual", loot.AddComponent<SpriteRenderer>());
        Set(lootItem, "impactFxItem", new ObjectPoolItem());
        Set(prefabs, "lootObjectItem", new ObjectPoolItem { poolItem = loot });

        GameObject slot = Prefab("AssetSlot");
        AssetSlotView slotView = slot.AddComponent<AssetSlotView>();
        Set(slotView, "assetIcon", Child<Image>(slot, "Icon"));
        Set(slotView, "assetValue", Child<Text>(slot, "Value"));
        Set(slotView, "rectTrans", Child<RectTransform>(slot, "Rect"));
        Set(ScriptableObjectData.DontDestroyObjectItem, "assetSlotItem", new ObjectPoolItem { poolItem = slot });

        // The tower's waves: every enemy id is a samurai (CombatFixtures.MakeEnemy), spawned with
        // a ground or an air effect.
        GameObject enemy = MakeEnemy(Vector3.zero).gameObject;
        enemy.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(enemy);
        GameObject[] enemies = Get<GameObject[]>(prefabs, "enemies");
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i] = enemy;
        }
        GameObject groundFx = Prefab("GroundSpawnFx");
        SpineEffectAnimationEventTrigger trigger = groundFx.AddComponent<SpineEffectAnimationEventTrigger>();
        Set(trigger, "skeletonAnimation", groundFx.AddComponent<Spine.Unity.SkeletonAnimation>());
        Set(trigger, "defaultAnim", "spawn");
        Set(trigger, "listAnimEvent", new SpineAnimEventStruct[0]);
        Set(prefabs, "groundSpawnEffectPoolItem", new ObjectPoolItem { poolItem = groundFx });
        Set(prefabs, "airSpawnEffectPoolItem", new ObjectPoolItem { poolItem = Prefab("AirSpawnFx") });
    }

    private static InputManager MakeInputManager(GameObject root, GameplayScene scene)
    {
        GameObject inputObject = new GameObject("InputManager");
        inputObject.transform.SetParent(root.transform);
        InputManager input = inputObject.AddComponent<InputManager>();
        GameObject inputView = new GameObject("InputView");
        inputView.transform.SetParent(inputObject.transform);
        scene.Keyboard = Child<KeyboardInput>(inputObject, "KeyboardInput");
        scene.Touch = Child<TouchInput>(inputView, "TouchInput");
        Set(input, "inputView", inputView);
        Set(input, "keyboardInput", scene.Keyboard);
        Set(input, "touchInput", scene.Touch);
        Set(input, "skillControlBtn", MakeControlButton(inputView, "BtnSkill"));
        Set(input, "dashControlBtn", MakeControlButton(inputView, "BtnDash"));
        return input;
    }

    private static ControlButton MakeControlButton(GameObject parent, string name)
    {
        ControlButton button = Child<ControlButton>(parent, name);
        Set(button, "imgCooldown", Child<Image>(button.gameObject, "Cooldown"));
        Set(button, "txtCooldown", Child<Text>(button.gameObject, "CooldownText"));
        Set(button, "skillIcon", Child<Image>(button.gameObject, "Icon"));
        return button;
    }

    private static void MakeViews(GameObject root, GameplayScene scene)
    {
        GameplayController controller = scene.Controller;
        GameObject canvas = new GameObject("GameplayCanvas", typeof(RectTransform));
        canvas.transform.SetParent(root.transform);
        scene.Canvas = canvas.AddComponent<Canvas>();
        // Off until the loading cover has gone (GameplayController.EnableGameplayCanvas).
        scene.Canvas.enabled = false;
        Set(controller, "gameplayCanvas", scene.Canvas);

        scene.PauseView = Child<PauseView>(canvas, "PauseView", false);
        Set(controller, "pauseView", scene.PauseView);

        GameplayDataView data = Child<GameplayDataView>(canvas, "DataView");
        TimeView time = Child<TimeView>(data.gameObject, "TimeView");
        Set(time, "txtGameTimer", Child<Text>(time.gameObject, "Timer"));
        Set(time, "txtTimeTarget", Child<Text>(time.gameObject, "Target"));
        Set(data, "timeView", time);
        LifeView life = Child<LifeView>(data.gameObject, "LifeView");
        Set(life, "txtLife", Child<Text>(life.gameObject, "Life"));
        Set(data, "lifeView", life);
        HealthBar health = Child<HealthBar>(data.gameObject, "HealthBar");
        Set(health, "progress", Child<Image>(health.gameObject, "Progress"));
        Set(data, "healthView", health);
        foreach (Type type in new[] { typeof(SoulView), typeof(TokenView), typeof(KillView) })
        {
            Component view = Child(data.gameObject, type.Name, false).gameObject.AddComponent(type);
            Set(view, "txtTarget", Child<Text>(view.gameObject, "Target"));
            Set(view, "txtProgress", Child<Text>(view.gameObject, "Progress"));
            Set(data, char.ToLowerInvariant(type.Name[0]) + type.Name.Substring(1), view);
        }
        CollectedGoldView loot = Child<CollectedGoldView>(data.gameObject, "LootView");
        Set(loot, "txtCollectedGold", Child<Text>(loot.gameObject, "Count"));
        Set(data, "lootItemsView", loot);
        scene.DataView = data;
        Set(controller, "dataView", data);

        scene.VictoryView = Child<VictoryView>(canvas, "VictoryView", false);
        GameObject[] stars = new GameObject[GameConfig.MAX_STAR_PER_STAGE];
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i] = Child(scene.VictoryView.gameObject, "Star" + i, false).gameObject;
        }
        Set(scene.VictoryView, "stars", stars);
        Set(scene.VictoryView, "towerRewardAnchor", Child<RectTransform>(scene.VictoryView.gameObject, "Rewards"));
        Set(controller, "victoryView", scene.VictoryView);

        scene.LoseView = Child<LoseView>(canvas, "LoseView", false);
        Set(controller, "loseView", scene.LoseView);

        scene.MoreTryView = Child<MoreTryView>(canvas, "MoreTryView", false);
        AssetSlotView price = Child<AssetSlotView>(scene.MoreTryView.gameObject, "Price");
        Set(price, "assetIcon", Child<Image>(price.gameObject, "Icon"));
        Set(price, "assetValue", Child<Text>(price.gameObject, "Value"));
        Set(price, "rectTrans", Child<RectTransform>(price.gameObject, "Rect"));
        Set(scene.MoreTryView, "revivalPrice", price);
        Set(scene.MoreTryView, "btnVideoRevival", Child(scene.MoreTryView.gameObject, "BtnVideo", false).gameObject);
        Set(controller, "moreTryView", scene.MoreTryView);

        scene.DartsChargerView = Child<DartsChargerView>(canvas, "DartsCharger");
        Set(scene.DartsChargerView, "txtDartCount", Child<Text>(scene.DartsChargerView.gameObject, "Count"));
        Set(scene.DartsChargerView, "filledImage", Child<Image>(scene.DartsChargerView.gameObject, "Fill"));
        Set(controller, "dartsChargerView", scene.DartsChargerView);

        ScreenBloodView blood = Child<ScreenBloodView>(canvas, "ScreenBlood");
        Set(blood, "imgBlood", blood.gameObject.AddComponent<Image>());
        Set(controller, "screenBloodView", blood);

        BossHealthBar boss = Child<BossHealthBar>(canvas, "BossHealthBar", false);
        Set(boss, "progress", Child<Image>(boss.gameObject, "Progress"));
        Set(boss, "txtBossName", Child<Text>(boss.gameObject, "Name"));
        Set(boss, "imgBossAvatar", Child<Image>(boss.gameObject, "Avatar"));
        Set(controller, "bossHealthBar", boss);
    }

    private static TowerEnemySpawner MakeTowerSpawner(GameObject root)
    {
        TowerEnemySpawner spawner = Child<TowerEnemySpawner>(root, "TowerEnemySpawner");
        Set(spawner, "txtWaveNoti", Child<Text>(spawner.gameObject, "WaveNoti", false));
        Set(spawner, "fxStoneFall", spawner.gameObject.AddComponent<ParticleSystem>());
        Set(spawner, "stonePoolItem", new ObjectPoolItem());
        Set(spawner, "spawnShakePreset", ScriptableObject.CreateInstance<Com.LuisPedroFonseca.ProCamera2D.ShakePreset>());
        Set(spawner, "shakeOnStartFallStone", ScriptableObject.CreateInstance<Com.LuisPedroFonseca.ProCamera2D.ShakePreset>());
        return spawner;
    }

    /// <summary>
    /// An inactive object standing for a prefab asset: kept across scene loads.
    /// </summary>
    private static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(prefab);
        return prefab;
    }

    private static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        GameObject child = typeof(T) == typeof(RectTransform) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.SetActive(active);
        return child.GetComponent<T>() ?? child.AddComponent<T>();
    }

    private static Transform Child(GameObject parent, string name, bool active)
    {
        return Child<Transform>(parent, name, active);
    }
}
