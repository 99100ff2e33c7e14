using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using SYTENEX.Combat;
using SYTENEX.Common.Pooling;
using SYTENEX.Gameplay;
using SYTENEX.Gameplay.Loot;
using SYTENEX.Gameplay.View;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static CombatFixtures;
using static MenuUi;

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
        public BossHealthBar BossHealthBar;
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
        Child(root, "AudioListener").gameObject.AddComponent<GameplayAudioListener>().enabled = false;
        MakeViews(root, scene);
        scene.TowerSpawner = MakeTowerSpawner(root);
        Set(scene.Controller, "towerEnemySpawner", scene.TowerSpawner);
        scene.Manager = root.AddComponent<GameplayManager>();
        root.SetActive(true);

        // The level, loaded on top once GameplayManager has reset the checkpoint registry.
        MakeGround();
        for (int i = 0; i < checkPoints; i++)
        {
            scene.CheckPoints.Add(MakeCheckPoint(i, new Vector3(i * CheckPointSpacing, 0f, 0f)));
        }
        if (mode == GameMode.Tower || mode == GameMode.TryWeapon)
        {
            GameObject spawnPoints = new GameObject("SpawnPositionManager");
            spawnPoints.tag = "Respawn";
            scene.SpawnPoints = spawnPoints.AddComponent<SpawnPositionManager>();
            foreach (string point in new[] { "ground1Pos", "ground2Pos", "ground3Pos", "above1Pos", "above2Pos", "above3Pos" })
            {
                Set(scene.SpawnPoints, point, Child(spawnPoints, point));
            }
            // Far from the hero: the waves' enemies sleep there unless a test moves the points
            // before Begin.
            spawnPoints.transform.position = new Vector3(100f, 0f, 0f);
        }
        return scene;
    }

    /// <summary>
    /// A checkpoint of the level: a trigger with its fx, registered by its Awake; a win through it
    /// walks the hero the given direction.
    /// </summary>
    public static CheckPoint MakeCheckPoint(int index, Vector3 position, int direction = 1)
    {
        GameObject cp = new GameObject("CheckPoint" + index);
        cp.SetActive(false);
        cp.transform.position = position;
        cp.AddComponent<BoxCollider2D>().isTrigger = true;
        CheckPoint checkPoint = cp.AddComponent<CheckPoint>();
        Set(checkPoint, "index", index);
        Set(checkPoint, "direction", direction);
        Set(checkPoint, "fxActive", cp.AddComponent<ParticleSystem>());
        cp.SetActive(true);
        return checkPoint;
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

        GiveAssetSlotPrefab();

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
        GameObject inputObject = Child(root, "InputManager").gameObject;
        InputManager input = inputObject.AddComponent<InputManager>();
        GameObject inputView = Child(inputObject, "InputView").gameObject;
        scene.Keyboard = Child(inputObject, "KeyboardInput").gameObject.AddComponent<KeyboardInput>();
        scene.Touch = Ui<TouchInput>(inputView, "TouchInput");
        Set(input, "inputView", inputView);
        Set(input, "keyboardInput", scene.Keyboard);
        Set(input, "touchInput", scene.Touch);
        Set(input, "skillControlBtn", MakeControlButton(inputView, "BtnSkill"));
        Set(input, "dashControlBtn", MakeControlButton(inputView, "BtnDash"));
        return input;
    }

    private static ControlButton MakeControlButton(GameObject parent, string name)
    {
        ControlButton button = Ui<ControlButton>(parent, name);
        Set(button, "imgCooldown", Ui<Image>(button.gameObject, "Cooldown"));
        Set(button, "txtCooldown", Ui<Text>(button.gameObject, "CooldownText"));
        Set(button, "skillIcon", Ui<Image>(button.gameObject, "Icon"));
        return button;
    }

    private static void MakeViews(GameObject root, GameplayScene scene)
    {
        GameplayController controller = scene.Controller;
        scene.Canvas = Ui<Canvas>(root, "GameplayCanvas");
        GameObject canvas = scene.Canvas.gameObject;
        // Off until the loading cover has gone (GameplayController.EnableGameplayCanvas).
        scene.Canvas.enabled = false;
        Set(controller, "gameplayCanvas", scene.Canvas);

        scene.PauseView = Ui<PauseView>(canvas, "PauseView", false);
        Set(controller, "pauseView", scene.PauseView);

        GameplayDataView data = Ui<GameplayDataView>(canvas, "DataView");
        TimeView time = Ui<TimeView>(data.gameObject, "TimeView");
        Set(time, "txtGameTimer", Ui<Text>(time.gameObject, "Timer"));
        Set(time, "txtTimeTarget", Ui<Text>(time.gameObject, "Target"));
        Set(data, "timeView", time);
        LifeView life = Ui<LifeView>(data.gameObject, "LifeView");
        Set(life, "txtLife", Ui<Text>(life.gameObject, "Life"));
        Set(data, "lifeView", life);
        HealthBar health = Ui<HealthBar>(data.gameObject, "HealthBar");
        Set(health, "progress", Ui<Image>(health.gameObject, "Progress"));
        Set(data, "healthView", health);
        foreach (Type type in new[] { typeof(SoulView), typeof(TokenView), typeof(KillView) })
        {
            Component view = Ui<RectTransform>(data.gameObject, type.Name, false).gameObject.AddComponent(type);
            Set(view, "txtTarget", Ui<Text>(view.gameObject, "Target"));
            Set(view, "txtProgress", Ui<Text>(view.gameObject, "Progress"));
            Set(data, char.ToLowerInvariant(type.Name[0]) + type.Name.Substring(1), view);
        }
        CollectedGoldView loot = Ui<CollectedGoldView>(data.gameObject, "LootView");
        Set(loot, "txtCollectedGold", Ui<Text>(loot.gameObject, "Count"));
        Set(data, "lootItemsView", loot);
        scene.DataView = data;
        Set(controller, "dataView", data);

        scene.VictoryView = Ui<VictoryView>(canvas, "VictoryView", false);
        GameObject[] stars = new GameObject[GameConfig.MAX_STAR_PER_STAGE];
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i] = Ui<RectTransform>(scene.VictoryView.gameObject, "Star" + i, false).gameObject;
        }
        Set(scene.VictoryView, "stars", stars);
        Set(scene.VictoryView, "towerRewardAnchor", Ui<RectTransform>(scene.VictoryView.gameObject, "Rewards"));
        Set(controller, "victoryView", scene.VictoryView);

        scene.LoseView = Ui<LoseView>(canvas, "LoseView", false);
        Set(controller, "loseView", scene.LoseView);

        scene.MoreTryView = Ui<MoreTryView>(canvas, "MoreTryView", false);
        Set(scene.MoreTryView, "revivalPrice", AssetSlot(scene.MoreTryView.gameObject, "Price"));
        Set(scene.MoreTryView, "btnVideoRevival", Ui<RectTransform>(scene.MoreTryView.gameObject, "BtnVideo", false).gameObject);
        Set(controller, "moreTryView", scene.MoreTryView);

        scene.DartsChargerView = Ui<DartsChargerView>(canvas, "DartsCharger");
        Set(scene.DartsChargerView, "txtDartCount", Ui<Text>(scene.DartsChargerView.gameObject, "Count"));
        Set(scene.DartsChargerView, "filledImage", Ui<Image>(scene.DartsChargerView.gameObject, "Fill"));
        Set(controller, "dartsChargerView", scene.DartsChargerView);

        ScreenBloodView blood = Ui<ScreenBloodView>(canvas, "ScreenBlood");
        Set(blood, "imgBlood", blood.gameObject.AddComponent<Image>());
        Set(controller, "screenBloodView", blood);

        scene.BossHealthBar = Ui<BossHealthBar>(canvas, "BossHealthBar", false);
        Set(scene.BossHealthBar, "progress", Ui<Image>(scene.BossHealthBar.gameObject, "Progress"));
        Set(scene.BossHealthBar, "txtBossName", Ui<Text>(scene.BossHealthBar.gameObject, "Name"));
        Set(scene.BossHealthBar, "imgBossAvatar", Ui<Image>(scene.BossHealthBar.gameObject, "Avatar"));
        Set(controller, "bossHealthBar", scene.BossHealthBar);
    }

    private static TowerEnemySpawner MakeTowerSpawner(GameObject root)
    {
        TowerEnemySpawner spawner = Child(root, "TowerEnemySpawner").gameObject.AddComponent<TowerEnemySpawner>();
        Set(spawner, "txtWaveNoti", Ui<Text>(spawner.gameObject, "WaveNoti", false));
        Set(spawner, "fxStoneFall", spawner.gameObject.AddComponent<ParticleSystem>());
        Set(spawner, "stonePoolItem", new ObjectPoolItem());
        Set(spawner, "spawnShakePreset", ScriptableObject.CreateInstance<Com.LuisPedroFonseca.ProCamera2D.ShakePreset>());
        Set(spawner, "shakeOnStartFallStone", ScriptableObject.CreateInstance<Com.LuisPedroFonseca.ProCamera2D.ShakePreset>());
        return spawner;
    }

    /// <summary>
    /// An inactive object standing for a prefab asset: kept across scene loads.
    /// </summary>
    public static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(prefab);
        return prefab;
    }
}
