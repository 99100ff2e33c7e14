using System;
using System.Collections.Generic;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using GameEvent;
using SYTENEX.Combat;
using SYTENEX.Common.Pooling;
using SYTENEX.Gameplay;
using SYTENEX.Gameplay.View;
using SYTENEX.Tutorial;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CombatFixtures;

/// <summary>
/// J5 (hero side): keyboard and touch input drive the hero's state machine through every move,
/// the combo of each weapon type, the skill and the darts; the timer counts; pause and resume.
/// J26: the tutorial of chapter 1 missions 1-3 hides controls until their triggers show them.
/// The hero is the Mecanim hero (HeroAnimatorStateMachine, HeroAnimator, the sword and spear
/// sets), built where its prefab would give it, in the Gameplay scene GameplayManager runs.
/// </summary>
public class PlayJobTests : EngineTest
{
    private GameplayFixtures.GameplayScene scene;
    private HeroComponentManager hero;

    #region play

    [Fact]
    public void PlayJob_TouchDrivesTheHeroTheTimerCountsAndPauseStopsTheRun()
    {
        StartLevel(WeaponType.Sword);

        // The on-screen buttons: right walks, jump jumps, release stops, attack swings.
        scene.Touch.OnPointerRightDown();
        Host.Run(0.3f);
        Assert.Equal(StateMachine.move, State());
        scene.Touch.OnPointerJumpDown();
        Host.Step(Frame);
        Assert.Equal(StateMachine.jump, State());
        scene.Touch.OnPointerRightUp();
        Host.Run(1f);
        Assert.Equal(StateMachine.idle, State());
        Assert.Equal(0f, hero.CharacterMovement.HorizontalVelocity);
        scene.Touch.OnPointerAttack();
        Host.Step(Frame);
        Assert.IsType<HeroSwordAttack1>(CurrentState());

        // The story timer counts the seconds from 2 s after InitGame, on the HUD too.
        Host.Run(1f);
        int seconds = scene.Model.TimePassInsec;
        Assert.True(seconds > 0);
        Host.Run(2f);
        Assert.Equal(seconds + 2, scene.Model.TimePassInsec);
        Assert.Equal(string.Format("00:{0:00}", seconds + 2), TimerText());

        // Pause (the back button): time stops, the controls hide, the pause panel shows; the
        // hero and the timer stand still.
        scene.Touch.OnPointerRightDown();
        Host.Run(0.2f);
        Press(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(scene.PauseView.gameObject.activeSelf);
        Assert.False(scene.Touch.gameObject.activeInHierarchy);
        float x = hero.Transform.position.x;
        Host.Run(3f);
        Assert.Equal(x, hero.Transform.position.x);
        Assert.Equal(seconds + 2, scene.Model.TimePassInsec);

        // Resume (the pause panel's button) plays on; the back button and the HUD's pause button
        // pause again, and back on the pause panel plays on.
        scene.Controller.KeepPlay();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(scene.PauseView.gameObject.activeSelf);
        Assert.True(scene.Touch.gameObject.activeInHierarchy);
        Host.Run(1f);
        Assert.True(hero.Transform.position.x > x);
        Assert.Equal(seconds + 3, scene.Model.TimePassInsec);
        Press(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Press(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);
        scene.Input.OnPauseClicked();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(scene.PauseView.gameObject.activeSelf);
        AssertNoException();
    }

    [Fact]
    public void SecondJumpInTheAirJumpsAgainAndAThirdDoesNothing()
    {
        StartLevel(WeaponType.Sword);

        Press(KeyCode.J);
        Host.Run(0.2f);
        Assert.Equal(StateMachine.jump, State());
        Press(KeyCode.J);
        Assert.Equal(StateMachine.doubleJump, State());
        Assert.Equal(12f, hero.CharacterMovement.VerticleVelocity, 3);

        // Past its top the double jump falls; a third press there gives no lift.
        float top = 0f;
        StepUntil(() =>
        {
            top = Mathf.Max(top, hero.Transform.position.y);
            return State() == StateMachine.doubleJumpFall;
        });
        Press(KeyCode.J);
        Assert.Equal(StateMachine.doubleJumpFall, State());
        Assert.True(hero.CharacterMovement.VerticleVelocity < 0f);
        // A single jump tops at v² / 2g = 144 / 58.86, about 2.4.
        Assert.True(top > 3.5f);

        StepUntil(() => State() == StateMachine.idle);
        Assert.Equal(0f, hero.Transform.position.y, 2);
        AssertNoException();
    }

    [Fact]
    public void HeroSlidesDownAHardWallAndJumpsOffIt()
    {
        StartLevel(WeaponType.Sword);
        MakeBox(new Vector2(2f, 5f), new Vector2(1f, 10f));

        // Running at the wall and jumping: past the top of the jump the hero catches the wall.
        Host.SetKey(KeyCode.D, true);
        Host.Run(0.3f);
        Press(KeyCode.J);
        StepUntil(() => State() == StateMachine.slideWall);
        Assert.True(hero.CharacterMovement.LockGravity);

        // It holds for 0.3 s, then slides down no faster than the slide speed.
        float y = hero.Transform.position.y;
        Host.Run(0.25f);
        Assert.Equal(y, hero.Transform.position.y, 3);
        Host.Run(0.4f);
        Assert.True(hero.Transform.position.y < y - 0.1f);
        Assert.InRange(hero.CharacterMovement.VerticleVelocity, -hero.CharacterMovement.SlideSpeed - 0.2f, -0.1f);
        Assert.Equal(StateMachine.slideWall, State());

        // Jump: off the wall, away from it and up.
        Press(KeyCode.J);
        Assert.Equal(StateMachine.wallJump, State());
        Assert.Equal(Direction.LEFT, hero.CharacterMovement.Direction);
        Assert.True(hero.CharacterMovement.HorizontalVelocity < 0f);
        Assert.True(hero.CharacterMovement.VerticleVelocity > 0f);
        Assert.False(hero.CharacterMovement.LockGravity);
        Host.Run(0.2f);
        Assert.True(hero.Transform.position.x < 1f);
        AssertNoException();
    }

    [Fact]
    public void ClimbBlockLiftsAJumpingHeroThatFacesItsEnd()
    {
        StartLevel(WeaponType.Sword);
        // A ledge at x 1.5-5, top at y 2; the block's points lead up onto it.
        MakeBox(new Vector2(3.25f, 1f), new Vector2(3.5f, 2f));
        Transform start = new GameObject("ClimbStart").transform;
        start.position = new Vector3(0f, 1.2f, 0f);
        Transform mid = new GameObject("ClimbMid").transform;
        mid.position = new Vector3(0.5f, 2.2f, 0f);
        Transform end = new GameObject("ClimbEnd").transform;
        end.position = new Vector3(2f, 2f, 0f);

        // Standing on the ground, the block is not climbed.
        GameplayController.InvokeClimbBlockHit(hero.StatManager, start, mid, end);
        Assert.Equal(StateMachine.idle, State());

        // In the air facing away from the end point, neither.
        Press(KeyCode.A);
        Host.SetKey(KeyCode.A, false);
        Press(KeyCode.J);
        Host.Run(0.1f);
        GameplayController.InvokeClimbBlockHit(hero.StatManager, start, mid, end);
        Assert.Equal(StateMachine.jump, State());
        StepUntil(() => State() == StateMachine.idle);

        // Facing it: the hero climbs through the three points in 0.4 s with gravity and the
        // hard body off, and stands on the ledge.
        Press(KeyCode.D);
        Host.SetKey(KeyCode.D, false);
        Host.Run(0.1f);
        Press(KeyCode.J);
        Host.Run(0.1f);
        GameplayController.InvokeClimbBlockHit(hero.StatManager, start, mid, end);
        Assert.Equal(StateMachine.climb, State());
        Assert.True(hero.CharacterMovement.LockGravity);
        Assert.False(hero.GetComponent<BoxCollider2D>().enabled);
        Host.Run(0.45f);
        Assert.Equal(StateMachine.idle, State());
        Assert.Equal(2f, hero.Transform.position.x, 2);
        Assert.Equal(2f, hero.Transform.position.y, 2);
        Assert.False(hero.CharacterMovement.LockGravity);
        Assert.True(hero.GetComponent<BoxCollider2D>().enabled);
        Host.Run(0.5f);
        Assert.Equal(StateMachine.idle, State());
        Assert.Equal(2f, hero.Transform.position.y, 2);
        AssertNoException();
    }

    [Fact]
    public void DashRushesFlatAndWaitsForItsCooldown()
    {
        StartLevel(WeaponType.Sword);
        ControlButton dashButton = scene.Input.DashControlBtn;

        // U dashes ahead at 28 units/s, slowing after half the dash time, with the ghost trail;
        // the dash button starts its cooldown.
        Press(KeyCode.U);
        Assert.Equal(StateMachine.dash, State());
        Assert.True(hero.CharacterMovement.LockGravity);
        Assert.True(hero.transform.Find("skeletonGhost").gameObject.activeSelf);
        Assert.True(CombatFixtures.Get<Image>(dashButton, "imgCooldown").gameObject.activeSelf);
        Host.Run(0.5f);
        Assert.Equal(StateMachine.idle, State());
        Assert.False(hero.transform.Find("skeletonGhost").gameObject.activeSelf);
        float dashed = hero.Transform.position.x;
        Assert.InRange(dashed, 5.5f, 7.5f);

        // Within the 1 s cooldown the dash key does nothing.
        Press(KeyCode.U);
        Assert.Equal(StateMachine.idle, State());

        // After it, a dash in the air stays level and falls when it ends.
        Host.Run(0.5f);
        Assert.False(CombatFixtures.Get<Image>(dashButton, "imgCooldown").gameObject.activeSelf);
        Press(KeyCode.J);
        Host.Run(0.15f);
        Press(KeyCode.U);
        Assert.Equal(StateMachine.dash, State());
        float y = hero.Transform.position.y;
        Host.Run(0.3f);
        Assert.Equal(y, hero.Transform.position.y, 3);
        Assert.True(hero.Transform.position.x > dashed + 5f);
        StepUntil(() => State() == StateMachine.dashFall);
        StepUntil(() => State() == StateMachine.idle);
        AssertNoException();
    }

    [Theory]
    [InlineData(WeaponType.Sword)]
    [InlineData(WeaponType.Spear)]
    public void EachWeaponTypeChainsItsOwnFourHitCombo(WeaponType weapon)
    {
        StartLevel(weapon);
        Type[] combo = weapon == WeaponType.Sword
            ? new[] { typeof(HeroSwordAttack1), typeof(HeroSwordAttack2), typeof(HeroSwordAttack3), typeof(HeroSwordAttack4) }
            : new[] { typeof(HeroSpearAttack1), typeof(HeroSpearAttack2), typeof(HeroSpearAttack3), typeof(HeroSpearAttack4) };

        // A press before each hit's combo check leads into the next hit.
        List<Type> hits = new List<Type>();
        Press(KeyCode.K);
        for (int i = 0; i < 120 && State() != StateMachine.idle; i++)
        {
            if (hits.Count == 0 || hits[hits.Count - 1] != CurrentState().GetType())
            {
                hits.Add(CurrentState().GetType());
                Press(KeyCode.K);
            }
            else
            {
                Host.Step(Frame);
            }
        }
        Assert.Equal(combo, hits);

        // A single press is a single hit, whose hitbox opens at its hit frame.
        Host.Run(0.6f);
        Press(KeyCode.K);
        IState single = CurrentState();
        Assert.IsType(combo[0], single);
        StepUntil(() => ((Component)single).GetComponentInChildren<SkillImpacter>(true).gameObject.activeSelf);
        StepUntil(() => CurrentState() != single);
        Assert.Equal(StateMachine.idle, State());

        // In the air a hit holds the hero up, then falls.
        Host.Run(0.6f);
        Press(KeyCode.J);
        Host.Run(0.2f);
        Press(KeyCode.K);
        Assert.IsType(combo[0], CurrentState());
        Assert.True(hero.CharacterMovement.LockGravity);
        StepUntil(() => State() == StateMachine.airAttackFall);
        Assert.False(hero.CharacterMovement.LockGravity);
        StepUntil(() => State() == StateMachine.idle);
        AssertNoException();
    }

    [Fact]
    public void SwordSkillStrikesFromTheGroundOnlyAndHidesTheHeroUntilItLands()
    {
        StartLevel(WeaponType.Sword);
        HeroSwordSkill skill = hero.GetComponentInChildren<HeroSwordSkill>();
        GameObject hitbox = skill.GetComponentInChildren<SkillImpacter>(true).gameObject;
        GameObject model = hero.transform.Find("Model").gameObject;
        Collider2D softBody = SoftBody(hero);

        // In the air the skill key does nothing.
        Press(KeyCode.J);
        Host.Run(0.1f);
        Press(KeyCode.I);
        Assert.Equal(StateMachine.jump, State());
        StepUntil(() => State() == StateMachine.idle);

        // On the ground the hero vanishes into the slash (no body to hit) and the skill button
        // cools down; the slash strikes at 0.2 s, the landing at 0.6 s brings the hero back.
        Press(KeyCode.I);
        Assert.Same(skill, CurrentState());
        Assert.False(model.activeSelf);
        Assert.False(softBody.enabled);
        Assert.True(CombatFixtures.Get<Image>(scene.Input.SkillControlBtn, "imgCooldown").gameObject.activeSelf);
        StepUntil(() => hitbox.activeSelf);
        Assert.False(model.activeSelf);
        StepUntil(() => model.activeSelf);
        Assert.True(hitbox.activeSelf);
        Assert.True(CombatFixtures.Get<ParticleSystem>(skill, "fxParticleSkill").isPlaying);
        StepUntil(() => State() == StateMachine.idle);
        Assert.True(softBody.enabled);

        // Within its 5 s cooldown the skill key does nothing.
        Press(KeyCode.I);
        Assert.Equal(StateMachine.idle, State());
        AssertNoException();
    }

    [Fact]
    public void SpearSkillSpinsShieldedAndSlowWhileItLasts()
    {
        StartLevel(WeaponType.Spear);
        SpearSkill1 skill = hero.GetComponentInChildren<SpearSkill1>();
        GameObject hitbox = skill.GetComponentInChildren<SkillImpacter>(true).gameObject;
        Host.SetKey(KeyCode.D, true);
        Host.Run(0.3f);

        // The spear's skill: the hero walks on at the casting speed, takes no damage, and the
        // spin strikes at once and every 0.2 s of its 1 s.
        Press(KeyCode.I);
        Assert.Same(skill, CurrentState());
        Assert.True(hitbox.activeSelf);
        Assert.Equal(2f, hero.CharacterMovement.HorizontalVelocity, 3);
        hero.StatManager.GetDamaged(new Damage { value = 50f });
        Assert.Equal(1f, hero.StatManager.HealthRate);
        int strikes = CountStrikes(hitbox, () => CurrentState() != skill);
        Assert.Equal(4, strikes);

        // Afterwards: back up to walk speed, the shield is gone and the strikes stop.
        Assert.Equal(StateMachine.move, State());
        Host.Run(0.3f);
        Assert.True(hero.CharacterMovement.HorizontalVelocity >= hero.CharacterMovement.WalkSpeed);
        hero.StatManager.GetDamaged(new Damage { value = 50f });
        Assert.True(hero.StatManager.HealthRate < 1f);
        Assert.Equal(0, CountStrikes(hitbox, () => false, 0.5f));
        AssertNoException();
    }

    [Fact]
    public void DartsSpendTheChargerWhichRefills()
    {
        StartLevel(WeaponType.Sword);
        Text count = CombatFixtures.Get<Text>(scene.DartsChargerView, "txtDartCount");
        Assert.Equal("3", count.text);

        // L throws a dart from the hero's center straight ahead; the hero keeps walking.
        Host.SetKey(KeyCode.D, true);
        Host.Run(0.2f);
        Press(KeyCode.L);
        Assert.Equal(StateMachine.move, State());
        Projectile dart = Assert.Single(UnityEngine.Object.FindObjectsOfType<Projectile>());
        Assert.Equal(new Vector2(30f, 0f), dart.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(hero.CenterPosition.y, dart.transform.position.y, 3);
        Assert.Equal("2", count.text);

        // Two more throws, 0.05 s apart (the darts' cooldown), leave less than one dart: a third
        // press throws nothing.
        for (int i = 0; i < 3; i++)
        {
            Host.Run(0.05f);
            Press(KeyCode.L);
        }
        Assert.Equal("0", count.text);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<Projectile>().Length);

        // The charger refills 2 darts a second, up to 3; a dart lives 1 s.
        Host.Run(1.5f);
        Assert.Equal("3", count.text);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Projectile>());

        // A dart that meets an enemy deals 85% of the hero's attack and stops there.
        Host.SetKey(KeyCode.D, false);
        EnemyComponentManager enemy = CombatFixtures.MakeEnemy(hero.Transform.position + new Vector3(3f, 0f, 0f), 10000f, 0f, 0.1f);
        Host.Step(Frame);
        UnityEngine.Random.InitState(1);
        Press(KeyCode.L);
        dart = Assert.Single(UnityEngine.Object.FindObjectsOfType<Projectile>());
        dart.SendMessage("OnTriggerEnter2D", SoftBody(enemy));
        Assert.Equal(1f - 0.85f * hero.StatManager.CurrentStats.atk / 10000f, enemy.StatManager.HealthRate, 4);
        Assert.False(dart.gameObject.activeSelf);
        AssertNoException();
    }

    #endregion

    #region tutorial

    [Fact]
    public void TutorialJob_FirstMissionWalksTheHeroInAndTriggersShowTheControls()
    {
        scene = GameplayFixtures.Load(GameMode.Story, 1, 1);
        ScriptableObjectData.GameplayConfig.SetUpHeroConfig(0, WeaponType.Sword, 0, 0);
        TutorialManager tutorial = MakeTutorial(scene.DataView.gameObject, scene.Touch.gameObject);
        GameObject[] buttons = TutorialButtons(tutorial);
        GameplayFixtures.Begin(scene, false);
        hero = MakeHero();

        // On the first play of 1-1 the controls and the HUD are hidden.
        Assert.All(buttons, button => Assert.False(button.activeSelf));
        Assert.False(scene.DataView.gameObject.activeSelf);
        Assert.False(scene.Touch.gameObject.activeSelf);

        // 2 s in, the hero walks right on its own for 4.5 s, then the controls and the HUD come
        // back and the master speaks.
        Host.Run(2f);
        Assert.Equal(StateMachine.move, State());
        Assert.Equal(Direction.RIGHT, hero.CharacterMovement.Direction);
        Host.Run(4.5f);
        Assert.Equal(StateMachine.idle, State());
        Assert.True(hero.Transform.position.x > 20f);
        Assert.True(scene.DataView.gameObject.activeSelf);
        Assert.True(scene.Touch.gameObject.activeSelf);
        Host.Run(0.6f);
        GameObject master = CombatFixtures.Get<GameObject>(tutorial, "masterNPC");
        Assert.True(master.activeSelf);
        Assert.Equal("You are here, Raiden!", TextOf(tutorial, "npcContent"));
        Host.Run(20f);
        Assert.False(master.activeSelf);

        // A control's trigger shows its button once, then is gone.
        ShowControlButtonTrigger jumpTrigger = MakeTrigger(ButtonControl.Jump);
        ShowControlButtonTrigger dashTrigger = MakeTrigger(ButtonControl.Dash);
        Collider2D heroBody = SoftBody(hero);
        jumpTrigger.SendMessage("OnTriggerEnter2D", heroBody);
        Assert.True(CombatFixtures.Shown(tutorial, "buttonJump"));
        Assert.False(CombatFixtures.Shown(tutorial, "buttonDash"));
        Assert.False(jumpTrigger.gameObject.activeSelf);
        dashTrigger.SendMessage("OnTriggerEnter2D", heroBody);
        Assert.True(CombatFixtures.Shown(tutorial, "buttonDash"));
        AssertNoException();
    }

    [Fact]
    public void TutorialHidesTheControlsEachMissionTeachesUntilItIsPassed()
    {
        scene = GameplayFixtures.Load(GameMode.Story, 1, 2);
        GameplayConfig config = ScriptableObjectData.GameplayConfig;

        // Shown after each case: darts, jump, attack, dash, skill.
        Assert.Equal(new[] { false, true, false, true, false }, Shown(TutorialFor(config, 1, 2)));
        Assert.Equal(new[] { true, true, true, true, false }, Shown(TutorialFor(config, 1, 3)));
        Assert.Equal(new[] { true, true, true, true, true }, Shown(TutorialFor(config, 2, 1)));
        SYTENEX.Data.DataManager.Instance.StoryDataManager.RecordStagePoint(1, 1, 1);
        SYTENEX.Data.DataManager.Instance.StoryDataManager.RecordStagePoint(1, 2, 1);
        Assert.Equal(new[] { true, true, true, true, true }, Shown(TutorialFor(config, 1, 2)));
        // Passed 1-1 plays with every control and no walk-in.
        TutorialManager replay = TutorialFor(config, 1, 1);
        Assert.Equal(new[] { true, true, true, true, true }, Shown(replay));
        Assert.True(CombatFixtures.Shown(replay, "inputViewObject"));

        // Only chapter 1's first three missions listen to the triggers.
        TutorialManager mission2 = TutorialFor(config, 1, 2);
        TutorialManager chapter2 = TutorialFor(config, 2, 1);
        CombatFixtures.Get<GameObject>(mission2, "buttonSkill").SetActive(false);
        CombatFixtures.Get<GameObject>(chapter2, "buttonSkill").SetActive(false);
        EventDispatcher.Instance.Dispatch(new ShowControlButtonEvent(ButtonControl.Skill));
        Assert.True(CombatFixtures.Shown(mission2, "buttonSkill"));
        Assert.False(CombatFixtures.Shown(chapter2, "buttonSkill"));
        AssertNoException();
    }

    #endregion

    #region host's part

    /// <summary>
    /// The level's TutorialManager over the given HUD and input view (the TouchInput object), its
    /// five control buttons (under the input view) and the master's panel made by Fill.
    /// </summary>
    private static TutorialManager MakeTutorial(GameObject dataView, GameObject inputView)
    {
        GameObject go = new GameObject("TutorialManager");
        go.SetActive(false);
        TutorialManager tutorial = go.AddComponent<TutorialManager>();
        CombatFixtures.Set(tutorial, "dataViewObject", dataView);
        CombatFixtures.Set(tutorial, "inputViewObject", inputView);
        foreach (string button in new[] { "buttonDarts", "buttonJump", "buttonAttack", "buttonDash", "buttonSkill" })
        {
            CombatFixtures.Set(tutorial, button, Child(inputView, button).gameObject);
        }
        Fill(tutorial);
        CombatFixtures.Get<GameObject>(tutorial, "masterNPC").SetActive(false);
        go.SetActive(true);
        return tutorial;
    }

    private static TutorialManager TutorialFor(GameplayConfig config, int chapter, int mission)
    {
        config.ChapterId = chapter;
        config.MissionId = mission;
        GameObject view = new GameObject("InputView");
        view.AddComponent<TouchInput>();
        return MakeTutorial(new GameObject("DataView"), view);
    }

    private static GameObject[] TutorialButtons(TutorialManager tutorial)
    {
        return Array.ConvertAll(new[] { "buttonDarts", "buttonJump", "buttonAttack", "buttonDash", "buttonSkill" },
            button => CombatFixtures.Get<GameObject>(tutorial, button));
    }

    private static bool[] Shown(TutorialManager tutorial)
    {
        return Array.ConvertAll(TutorialButtons(tutorial), button => button.activeSelf);
    }

    private static ShowControlButtonTrigger MakeTrigger(ButtonControl control)
    {
        GameObject go = new GameObject("ShowControl" + control);
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        ShowControlButtonTrigger trigger = go.AddComponent<ShowControlButtonTrigger>();
        trigger.btnControl = control;
        return trigger;
    }

    /// <summary>
    /// Steps for the given time (or until done) and counts the times the hitbox opened.
    /// </summary>
    private static int CountStrikes(GameObject hitbox, Func<bool> done, float seconds = 10f)
    {
        int strikes = 0;
        bool wasOpen = hitbox.activeSelf;
        for (int i = 0; i < seconds * 60f && !done(); i++)
        {
            Host.Step(Frame);
            strikes += hitbox.activeSelf && !wasOpen ? 1 : 0;
            wasOpen = hitbox.activeSelf;
        }
        return strikes;
    }

    private string State()
    {
        return CombatFixtures.CurrentState(hero);
    }

    private IState CurrentState()
    {
        return CombatFixtures.Get<IState>(hero.CharacterStateMachine, "currentState");
    }

    private string TimerText()
    {
        TimeView timeView = CombatFixtures.Get<TimeView>(scene.DataView, "timeView");
        return TextOf(timeView, "txtGameTimer");
    }

    /// <summary>
    /// A solid box of the level on the ground layer (a wall, a ledge).
    /// </summary>
    private static void MakeBox(Vector2 center, Vector2 size)
    {
        GameObject box = new GameObject("Box");
        box.layer = CombatFixtures.GroundLayer;
        box.transform.position = center;
        box.AddComponent<BoxCollider2D>().size = size;
    }

    /// <summary>
    /// Story chapter 1 at the given mission with the given weapon: the Gameplay scene and the
    /// level, InitGame run (the hero prefab is not in Resources, so SpawnHero takes its null
    /// path), then the hero made where the prefab would be and joined as SpawnHero joins it.
    /// </summary>
    private void StartLevel(WeaponType weapon, int mission = 1)
    {
        scene = GameplayFixtures.Load(GameMode.Story, 1, mission);
        ScriptableObjectData.GameplayConfig.SetUpHeroConfig(0, weapon, 0, 0);
        GameplayFixtures.Begin(scene, false);
        hero = MakeHero();
        Host.Run(0.1f);
    }

    /// <summary>
    /// The hero prefab with its skin's Animator: physics body, movement on the ground layer, the
    /// Mecanim animation and state machine, the sword and spear attack sets and skills, the darts,
    /// the stats from the player's data, effects and body. Joined as SpawnHero joins it: awoken
    /// with the scene's input, followed by the camera, placed at the checkpoint, intro.
    /// </summary>
    private HeroComponentManager MakeHero()
    {
        GameObject go = MakeBody("Hero", Vector3.zero, HeroLayer);
        go.tag = "Player";
        Child(go, "Model").gameObject.AddComponent<Animator>();

        go.AddComponent<HeroGearManager>();
        HeroMovement movement = go.AddComponent<HeroMovement>();
        SetLayers(movement);
        Fill(movement);
        go.AddComponent<SkinnedMeshGhostShadow>();
        go.AddComponent<HeroAnimator>();
        go.AddComponent<HeroAnimatorStateMachine>();

        HeroSkillManager skills = go.AddComponent<HeroSkillManager>();
        CombatFixtures.Set(skills, "characterAttacks", Skills(go, "Sword", typeof(HeroSwordAttack1), typeof(HeroSwordAttack2), typeof(HeroSwordAttack3), typeof(HeroSwordAttack4)));
        CombatFixtures.Set(skills, "spearAttacks", Skills(go, "Spear", typeof(HeroSpearAttack1), typeof(HeroSpearAttack2), typeof(HeroSpearAttack3), typeof(HeroSpearAttack4)));
        CombatFixtures.Set(skills, "characterSkills", Skills(go, "SwordSkill", typeof(HeroSwordSkill)));
        CombatFixtures.Set(skills, "spearSkills", Skills(go, "SpearSkill", typeof(SpearSkill1)));
        CombatFixtures.Set(skills, "dartsSkill", MakeDarts(go));

        go.AddComponent<HeroStatManager>();
        Fill(go.AddComponent<HeroEffectController>());
        HeroComponentManager manager = (HeroComponentManager)AddParts(go, typeof(HeroComponentManager));
        CombatFixtures.SetStatic(typeof(GameplayController), "hero", manager);

        manager.InitAwake(scene.Input);
        ProCamera2D.Instance.AddCameraTarget(manager.Transform, 1, 1, 0, new Vector2(0, 1.5f));
        manager.Transform.position = GameplayController.GetCheckPointPosition();
        manager.Intro();
        return manager;
    }

    /// <summary>
    /// Attacks or skills named as the animator's states (Attack1, Attack2, ...; Skill), on a
    /// child of the hero per set: a 0.4 s swing that hits at 0.1 s and checks for the combo at
    /// 0.3 s; a 1 s skill whose hits fall at 0.2 s and 0.6 s (the sword skill's landing).
    /// </summary>
    private static List<CharacterSkill> Skills(GameObject hero, string set, params Type[] types)
    {
        Transform parent = Child(hero, set);
        List<CharacterSkill> skills = new List<CharacterSkill>();
        for (int i = 0; i < types.Length; i++)
        {
            bool isAttack = types[i].Name.Contains("Attack");
            CharacterSkill skill = (CharacterSkill)Child(parent.gameObject, isAttack ? "Attack" + (i + 1) : "Skill").gameObject.AddComponent(types[i]);
            CombatFixtures.Set(skill, "animLength", isAttack ? 0.4f : 1f);
            CombatFixtures.Set(skill, "cooldown", isAttack ? 0.5f : 5f);
            CombatFixtures.Set(skill, "skillActions", isAttack ? Actions(0.1f, 0.3f) : Actions(0.2f, 0.6f));
            Fill(skill);
            skills.Add(skill);
        }
        return skills;
    }

    /// <summary>
    /// The darts: thrown from the hero's center, a pooled dart prefab (a trigger with a body and
    /// a Projectile).
    /// </summary>
    private static HeroLaunchAttack MakeDarts(GameObject hero)
    {
        HeroLaunchAttack darts = Child(hero, "Launch").gameObject.AddComponent<HeroLaunchAttack>();
        CombatFixtures.Set(darts, "cooldown", 0.05f);
        CombatFixtures.Set(darts, "launchPos", hero.transform.Find("Center"));

        GameObject dart = new GameObject("Dart");
        dart.SetActive(false);
        Rigidbody2D rigid = dart.AddComponent<Rigidbody2D>();
        rigid.gravityScale = 0f;
        dart.AddComponent<BoxCollider2D>().isTrigger = true;
        Projectile projectile = dart.AddComponent<Projectile>();
        CombatFixtures.Set(projectile, "rigid2d", rigid);
        CombatFixtures.Set(projectile, "trans", dart.transform);
        CombatFixtures.Set(projectile, "visual", dart.transform);
        CombatFixtures.Set(darts, "projectileItem", new ObjectPoolItem { poolItem = dart });
        Fill(darts);
        return darts;
    }

    /// <summary>
    /// What a prefab or scene would link: each serialized object reference the component leaves
    /// unset gets a child holding it (a game object, a component, a shake preset), and the
    /// project's own components made so are filled in turn. A hitbox starts inactive.
    /// </summary>
    private static void Fill(Component component, int depth = 0)
    {
        for (Type type = component.GetType(); type != typeof(MonoBehaviour) && depth < 3; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if ((!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                    || (field.GetValue(component) as UnityEngine.Object) != null)
                {
                    continue;
                }
                Type fieldType = field.FieldType;
                if (fieldType == typeof(ShakePreset))
                {
                    field.SetValue(component, ScriptableObject.CreateInstance<ShakePreset>());
                }
                else if (fieldType == typeof(GameObject))
                {
                    field.SetValue(component, Child(component.gameObject, field.Name).gameObject);
                }
                else if (typeof(Component).IsAssignableFrom(fieldType) && !fieldType.IsAbstract)
                {
                    GameObject child = Child(component.gameObject, field.Name).gameObject;
                    Component made = fieldType == typeof(Transform) ? child.transform : child.AddComponent(fieldType);
                    field.SetValue(component, made);
                    if (made is SkillImpacter)
                    {
                        child.SetActive(false);
                    }
                    if (fieldType.Namespace == null || fieldType.Namespace.StartsWith("SYTENEX"))
                    {
                        Fill(made, depth + 1);
                    }
                }
            }
        }
    }

    #endregion
}
