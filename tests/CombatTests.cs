using Com.LuisPedroFonseca.ProCamera2D;
using SYTENEX.Combat;
using SYTENEX.Gameplay;
using UnityEngine;
using Xunit;
using static CombatFixtures;

/// <summary>
/// J5: the damage, stats and cooldown rules; the hero's attack on an enemy; an enemy that chases
/// the hero and strikes it.
/// </summary>
public class CombatTests : EngineTest
{
    #region damage rule

    [Fact]
    public void DefenseReducesAHitAndACritAddsItsCritDamage()
    {
        // m·def = 0.00006 × 5000 = 0.3, so a hit keeps 1 - 0.3 / 1.3 = 1 / 1.3 of its value.
        CharacterStatManager target = MakeStats(new Stats { hp = 1000f, def = 5000f });
        float current = -1f, max = -1f;
        int hits = 0;
        target.onHealthChanged += (c, m) => { current = c; max = m; };
        target.AddOnHitListener(priority => hits++);

        target.GetDamaged(new Damage { value = 130f });
        Assert.Equal(900f, current, 3);
        Assert.Equal(1000f, max);
        Assert.Equal(1, hits);

        // 7000 crit rate points are a sure crit, and 3300 crit damage points double it.
        target.GetDamaged(new Damage { value = 130f, critChance = 14000f, critDamage = 3300f });
        Assert.Equal(700f, current, 3);
        Assert.Equal(0.7f, target.HealthRate, 3);
    }

    [Fact]
    public void ShieldBlocksAndDodgeMisses()
    {
        CharacterStatManager target = MakeStats(new Stats { hp = 100f });
        target.EnableShield(true);
        target.GetDamaged(new Damage { value = 50f });
        Assert.Equal(1f, target.HealthRate);

        target.EnableShield(false);
        target.GetDamaged(new Damage { value = 50f });
        Assert.Equal(0.5f, target.HealthRate, 3);

        // 2000 dodge points dodge every hit.
        CharacterStatManager dodger = MakeStats(new Stats { hp = 100f, dodge = 4000f });
        dodger.GetDamaged(new Damage { value = 50f });
        Assert.Equal(1f, dodger.HealthRate);
    }

    [Fact]
    public void HealthRunsOutOnceAndTheSourceSkillHearsOfTheDamage()
    {
        CharacterStatManager target = MakeStats(new Stats { hp = 100f });
        int hits = 0, runOuts = 0;
        target.AddOnHitListener(priority => hits++);
        target.AddRunOutOfHealthListener(() => runOuts++);
        CharacterSkill skill = new GameObject("Skill").AddComponent<CharacterSkill>();
        Damage damage = new Damage { value = 60f };
        damage.SetDamageSource(skill);

        target.GetDamaged(damage);
        target.GetDamaged(damage);
        target.GetDamaged(damage);

        // The second hit empties the health and is reported as running out, not as a hit; the
        // third finds nothing left to take.
        Assert.Equal(1, hits);
        Assert.Equal(1, runOuts);
        Assert.Equal(0f, target.HealthRate);
        Assert.Equal(120f, CombatFixtures.Get<float>(skill, "totalDamageCaused"));
    }

    #endregion

    #region stats rule

    [Fact]
    public void BonusRatioRaisesItsStatAndStatsFollowTheSpawnedLevel()
    {
        Stats stats = new Stats { hp = 1000f, atk = 200f, def = 10f, critChance = 100f, critDamage = 100f, dodge = 50f };
        stats.GetBonusByRatio(new BonusStatByRatio { stat = BaseStatProperty.Attack, ratio = 0.25f });
        stats.GetBonusByRatio(new BonusStatByRatio { stat = BaseStatProperty.Dodge, ratio = 1f });
        Assert.Equal(250f, stats.atk, 3);
        Assert.Equal(100f, stats.dodge, 3);
        Assert.Equal(1000f, stats.hp);
        Assert.Equal(10f, stats.def);
        Assert.Equal(100f, stats.critChance);
        Assert.Equal(100f, stats.critDamage);

        // Each level adds the level-up value, then multiplies by 1.02.
        CharacterStatManager enemy = MakeStats(new Stats { hp = 100f, atk = 10f }, new Stats { hp = 10f, atk = 2f }, 2);
        Assert.Equal(((100f + 10f) * 1.02f + 10f) * 1.02f, enemy.CurrentStats.hp, 3);
        Assert.Equal(((10f + 2f) * 1.02f + 2f) * 1.02f, enemy.CurrentStats.atk, 3);
        Assert.Equal(1f, enemy.HealthRate);
    }

    #endregion

    #region cooldown rule

    [Fact]
    public void SkillIsUnavailableUntilItsCooldownHasRun()
    {
        CombatFixtures.MakeGround();
        CombatFixtures.MakeHero(new Vector3(-15f, 0f, 0f), CombatFixtures.MakeInput(), 1000f, 100f, typeof(HeroDefaultMeleeAttack));
        EnemyComponentManager enemy = CombatFixtures.MakeEnemy(Vector3.zero);
        Host.Run(0.1f);
        SamuraiAttack attack = enemy.GetComponentInChildren<SamuraiAttack>();

        attack.BeTriggered();
        Assert.Equal("SamuraiAttack", CombatFixtures.CurrentState(enemy));
        Assert.False(attack.IsAvailable());

        // The 0.5 s swing ends before the 1 s cooldown; a trigger in between does nothing.
        Host.Run(0.6f);
        Assert.Equal(StateMachine.idle, CombatFixtures.CurrentState(enemy));
        attack.BeTriggered();
        Assert.Equal(StateMachine.idle, CombatFixtures.CurrentState(enemy));
        Assert.False(attack.IsAvailable());

        Host.Run(0.5f);
        Assert.True(attack.IsAvailable());
    }

    #endregion

    #region fights

    [Fact]
    public void HeroAttackHitsAnEnemyForItsAttackStat()
    {
        CombatFixtures.MakeGround();
        ProCamera2DShake camera = new GameObject("Camera").AddComponent<ProCamera2DShake>();
        // A fresh GameplayPrefabs asset, whose status bar MakeEnemy gives.
        SetStatic(typeof(ScriptableObjectData), "gameplayPrefabs", ScriptableObject.CreateInstance<GameplayPrefabs>());
        HeroComponentManager hero = CombatFixtures.MakeHero(Vector3.zero, CombatFixtures.MakeInput(), 1000f, 100f, typeof(HeroMeleeAttack1));
        GameObject impacter = GiveSwing(hero.GetComponentInChildren<HeroMeleeAttack1>());
        // The enemy stands within the swing but sees no one.
        EnemyComponentManager enemy = CombatFixtures.MakeEnemy(new Vector3(1f, 0f, 0f), 500f, 50f, 0.1f);
        Host.Run(0.1f);

        Press(KeyCode.K);
        Assert.Equal("SwordAttack1", CombatFixtures.CurrentState(hero));

        // The hitbox opens on the swing's hit frame, with a camera shake.
        StepUntil(() => impacter.activeSelf);
        Assert.Single(camera.Shakes);
        impacter.SendMessage("OnTriggerEnter2D", SoftBody(enemy));

        // 100 attack against no defense takes 100 of the enemy's 500.
        Assert.Equal(0.8f, enemy.StatManager.HealthRate, 3);

        // With no attack held, the swing ends in idle.
        Host.Run(0.5f);
        Assert.Equal(StateMachine.idle, CombatFixtures.CurrentState(hero));
    }

    [Fact]
    public void EnemyChasesTheHeroAndStrikesIt()
    {
        CombatFixtures.MakeGround();
        HeroComponentManager hero = CombatFixtures.MakeHero(Vector3.zero, CombatFixtures.MakeInput(), 1000f, 100f, typeof(HeroDefaultMeleeAttack));
        EnemyComponentManager enemy = CombatFixtures.MakeEnemy(new Vector3(5f, 0f, 0f), 500f, 50f, 8f);
        GameObject impacter = enemy.GetComponentInChildren<SkillImpacter>(true).gameObject;
        // The enemy enters its first state one frame after it starts.
        Host.Run(2 * Frame);

        bool chased = false;
        StepUntil(() =>
        {
            chased |= CombatFixtures.CurrentState(enemy) == StateMachine.chase;
            return impacter.activeSelf;
        });

        // It walked up to its 1.2 reach and swung.
        Assert.True(chased);
        Assert.Equal("SamuraiAttack", CombatFixtures.CurrentState(enemy));
        Assert.InRange(enemy.Transform.position.x, 0f, 1.3f);

        impacter.SendMessage("OnTriggerEnter2D", SoftBody(hero));
        Assert.Equal(0.95f, hero.StatManager.HealthRate, 3);

        // Where the pool hands out no status bar, a hit on the enemy still lands.
        CombatFixtures.Set(ScriptableObjectData.GameplayPrefabs, "statusBarPoolItem", new SYTENEX.Common.Pooling.ObjectPoolItem());
        enemy.StatManager.GetDamaged(new Damage { value = 100f });
        Assert.Equal(0.8f, enemy.StatManager.HealthRate, 3);
    }

    [Fact]
    public void HitsStillLandOnceTheGameplaySceneIsLeft()
    {
        // The Gameplay scene hooks its damage texts to every hit; then the player leaves it.
        GameplayFixtures.Load();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main");
        Host.Step(Frame);

        CharacterStatManager target = MakeStats(new Stats { hp = 100f });
        target.GetDamaged(new Damage { value = 50f });
        Assert.Equal(0.5f, target.HealthRate, 3);
    }

    [Theory]
    [InlineData(typeof(HeroSwordAttack4))]
    [InlineData(typeof(HeroSpearAttack4))]
    public void LastComboHitStrikesAgainAfterItsCooldown(System.Type finisher)
    {
        CombatFixtures.MakeGround();
        new GameObject("Camera").AddComponent<ProCamera2DShake>();
        HeroComponentManager hero = CombatFixtures.MakeHero(Vector3.zero, CombatFixtures.MakeInput(), 1000f, 100f, finisher);
        CharacterSkill hit = hero.transform.Find(finisher.Name).GetComponent<CharacterSkill>();
        GiveSwing(hit);
        if (hit is HeroSpearAttack4)
        {
            CombatFixtures.Set(hit, "spineFxAirSlash", new GameObject("FxAirSlash").AddComponent<SpineEffectAnimationEventTrigger>());
        }
        Host.Run(0.1f);

        // Struck as the hero's attack, the 0.4 s hit ends in idle after it, its 0.5 s cooldown run.
        Press(KeyCode.K);
        Assert.Equal(finisher.Name, CombatFixtures.CurrentState(hero));
        Host.Run(0.6f);
        Assert.Equal(StateMachine.idle, CombatFixtures.CurrentState(hero));
        Press(KeyCode.K);
        Assert.Equal(finisher.Name, CombatFixtures.CurrentState(hero));
    }

    [Fact]
    public void MecanimHeroFadesBackToIdleAfterEveryHit()
    {
        GameplayFixtures.GameplayScene scene = GameplayFixtures.Load();
        GameplayFixtures.Begin(scene, withHero: false);
        HeroComponentManager hero = LevelFixtures.MakeMecanimHero(scene, Vector3.zero);
        Animator animator = hero.GetComponentInChildren<Animator>();
        Host.Run(0.3f);
        Assert.Equal(StateMachine.idle, CombatFixtures.CurrentState(hero));

        // Each hit plays the hit clip, then plain idle again.
        for (int i = 0; i < 2; i++)
        {
            hero.StatManager.GetDamaged(new Damage { value = 10f });
            Assert.Equal(CharacterAnimation.hitHash, animator.GetCurrentAnimatorStateInfo(0).shortNameHash);
            Host.Run(0.1f);
            Assert.Equal(CharacterAnimation.idleHash, animator.GetCurrentAnimatorStateInfo(0).shortNameHash);
        }
    }

    [Fact]
    public void MecanimHeroJumpsOffANearWallWithoutTurningAndKeepsThePush()
    {
        GameplayFixtures.GameplayScene scene = GameplayFixtures.Load();
        GameplayFixtures.Begin(scene, withHero: false);
        // A shaft between wall faces at x = -3 and x = 2.
        Wall(-3.5f);
        Wall(2.5f);
        HeroComponentManager hero = LevelFixtures.MakeMecanimHero(scene, new Vector3(1.75f, 4f, 0f));
        // The prefab's wall check reaches just past the body's half width.
        CombatFixtures.Set(hero.CharacterMovement, "wallCheckDistance", 0.26f);

        // Against the right wall it slides; a jump throws it left off the wall.
        Host.Run(0.3f);
        Assert.Equal(StateMachine.slideWall, CombatFixtures.CurrentState(hero));
        Press(KeyCode.J);
        Assert.Equal(StateMachine.wallJump, CombatFixtures.CurrentState(hero));

        // Falling towards the left wall, close to it, a jump throws it right, and it flies on so.
        StepUntil(() => hero.CharacterMovement.DistanceToHardWall() < 0.4f);
        Assert.Equal(StateMachine.wallJumpFall, CombatFixtures.CurrentState(hero));
        Press(KeyCode.J);
        Host.Run(0.2f);
        Assert.Equal(StateMachine.wallJumpFall, CombatFixtures.CurrentState(hero));
        Assert.Equal(hero.CharacterMovement.WalkSpeed, hero.Rigid2D.velocity.x, 3);
        CombatFixtures.AssertNoException();
    }

    [Fact]
    public void DashShadowFreezesAfterimagesOfALoopVariantClipInItsOwnMaterial()
    {
        // The hero's model plays "Dash-Loop"; the afterimage prefab holds the plain "Dash" clip
        // and its body and head renderers.
        Animation heroModel = new GameObject("HeroModel").AddComponent<Animation>();
        heroModel.AddClip(new AnimationClip { length = 1f }, "Dash-Loop");
        heroModel.Play("Dash-Loop");
        GameObject prefab = new GameObject("Afterimage");
        prefab.SetActive(false);
        Transform model = Child(prefab, "Model");
        model.gameObject.AddComponent<Animation>().AddClip(new AnimationClip { length = 1f }, "Dash");
        Transform rig = Child(model.gameObject, "Rig");
        for (int i = 0; i < 8; i++)
        {
            Transform part = Child(rig.gameObject, "Part" + i);
            if (i == 0 || i == 7)
            {
                part.gameObject.AddComponent<SkinnedMeshRenderer>();
            }
        }
        DashShadow shadow = new GameObject("Hero").AddComponent<DashShadow>();
        shadow.prefab = prefab;
        shadow.material = new Material { name = "Ghost" };
        shadow.frameDatas = new[]
        {
            new DashShadow.IllusionFrameData { animationClip = new AnimationClip { name = "Dash" }, startFrame = 0, endFrame = 30 }
        };
        shadow.GetAnimationReference(heroModel);

        // Within the clip's frame window, afterimages appear frozen on "Dash", drawn in the ghost
        // material.
        Host.Run(0.1f);
        SkinnedMeshRenderer[] renderers = UnityEngine.Object.FindObjectsOfType<SkinnedMeshRenderer>();
        Assert.NotEmpty(renderers);
        Assert.All(renderers, renderer => Assert.Equal("Ghost", renderer.materials[0].name));
        Animation afterimage = renderers[0].GetComponentInParent<Animation>();
        Assert.True(afterimage.IsPlaying("Dash"));
        Assert.Equal(0f, afterimage["Dash"].speed);
        CombatFixtures.AssertNoException();
    }

    #endregion

    #region host's part

    /// <summary>
    /// A hard wall one unit wide and ten high, standing on the ground, centred on x.
    /// </summary>
    private static void Wall(float x)
    {
        GameObject wall = new GameObject("Wall");
        wall.layer = CombatFixtures.GroundLayer;
        wall.transform.position = new Vector3(x, 5f, 0f);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(1f, 10f);
    }

    /// <summary>
    /// A lone stat manager with the given base stats (and level-up stats at a spawned level), read
    /// as OnStart reads them.
    /// </summary>
    private static CharacterStatManager MakeStats(Stats baseStats, Stats statLevelUp = default, int level = 0)
    {
        CharacterStatConfig config = ScriptableObject.CreateInstance<CharacterStatConfig>();
        CombatFixtures.Set(config, "baseStats", baseStats);
        CombatFixtures.Set(config, "statLevelUp", statLevelUp);
        CharacterStatManager stats = new GameObject("Stats").AddComponent<CharacterStatManager>();
        CombatFixtures.Set(stats, "statConfig", config);
        stats.SpawnedLevel = level;
        stats.OnStart();
        return stats;
    }

    /// <summary>
    /// What the prefab gives a sword swing: a 0.4 s animation that hits at 0.1 s and checks for a
    /// combo at 0.3 s, its hitbox (returned, inactive), slash particles and a shake preset.
    /// </summary>
    private static GameObject GiveSwing(CharacterSkill swing)
    {
        GameObject impacter = Child(swing.gameObject, "Impacter", new Vector3(0.6f, 0.5f, 0f)).gameObject;
        impacter.AddComponent<BoxCollider2D>().isTrigger = true;
        impacter.SetActive(false);
        CombatFixtures.Set(swing, "skillImpacter", impacter.AddComponent<SkillImpacter>());
        CombatFixtures.Set(swing, "fxSlash", new GameObject("FxSlash").AddComponent<ParticleSystem>());
        CombatFixtures.Set(swing, "shakePreset", ScriptableObject.CreateInstance<ShakePreset>());
        CombatFixtures.Set(swing, "animLength", 0.4f);
        CombatFixtures.Set(swing, "cooldown", 0.5f);
        CombatFixtures.Set(swing, "skillActions", Actions(0.1f, 0.3f));
        return impacter;
    }

    #endregion
}
