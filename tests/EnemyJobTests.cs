using System;
using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using SYTENEX.Combat;
using SYTENEX.Common.Pooling;
using SYTENEX.Gameplay;
using SYTENEX.Gameplay.View;
using SYTENEX.Segment;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CombatFixtures;
using static GameplayFixtures;

/// <summary>
/// J5, enemy and level side: the other enemy families where their brains differ from the samurai,
/// sleeping far from the hero, the chapter boss with its bar and the portal its death opens, traps,
/// breakable objects and hidden walls, trampolines and ambush areas.
/// </summary>
public class EnemyJobTests : EngineTest
{
    #region boss

    [Fact]
    public void ChapterBossBarFollowsTheBossAndItsDeathOpensThePortal()
    {
        GameplayScene scene = GameplayFixtures.Load(GameMode.Story, 1, 1);
        GameplayFixtures.Begin(scene);
        BossHealthBar bar = scene.BossHealthBar;
        // The chapter boss (the Boss2 brain) waits at the end of the level and sees no one yet.
        GameObject bossObject = LevelFixtures.MakeEnemy(typeof(BossComponentManager), typeof(Boss2StateMachine), typeof(Boss2Movement),
            typeof(CharacterSkill), new Vector3(8f, 0f, 0f), 1000f, 0.1f);
        BossComponentManager boss = bossObject.GetComponent<BossComponentManager>();
        CombatFixtures.Set(boss, "bossName", "Orochi");
        CombatFixtures.Set(boss, "bossAvatar", new Sprite());
        bossObject.SetActive(true);

        GameObject detector = new GameObject("BossPoint");
        detector.AddComponent<BoxCollider2D>().isTrigger = true;
        detector.AddComponent<DetecterPlayReachBossPoint>();

        GameObject portalObject = new GameObject("Portal");
        portalObject.SetActive(false);
        Portal portal = portalObject.AddComponent<Portal>();
        Transform visual = Child(portalObject, "Visual", Vector3.zero);
        GameObject portalDetector = Child(portalObject, "Detecter", Vector3.zero).gameObject;
        CombatFixtures.Set(portal, "portalVisual", visual);
        CombatFixtures.Set(portal, "detecter", portalDetector);
        CombatFixtures.Set(portal, "isListenEventToOpen", true);
        portalObject.SetActive(true);
        Host.Run(0.1f);
        Assert.False(portalDetector.activeSelf);
        Assert.False(bar.gameObject.activeSelf);

        // The hero reaches the boss point: the bar names the boss, fills and slides in.
        detector.SendMessage("OnTriggerEnter2D", SoftBody(scene.Hero));
        Assert.False(detector.activeSelf);
        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal("Orochi", bar.transform.Find("Name").GetComponent<Text>().text);
        Image progress = bar.transform.Find("Progress").GetComponent<Image>();
        Assert.Equal(0f, progress.fillAmount);
        Host.Run(2.1f);
        Assert.Equal(1f, progress.fillAmount, 3);
        Assert.Equal(110f, bar.GetComponent<RectTransform>().anchoredPosition3D.y, 1);

        // Each hit sets the bar to the boss's health rate.
        boss.StatManager.GetDamaged(new Damage { value = 250f });
        Host.Run(0.3f);
        Assert.Equal(0.75f, progress.fillAmount, 3);

        // The boss dies: a kill, the bar slides out and hides, the portal's detector opens, and
        // the hero entering it raises the portal, which stays up when the hero leaves.
        boss.StatManager.GetDamaged(new Damage { value = 1e6f });
        Assert.Equal(1, scene.Model.Kills);
        Assert.True(portalDetector.activeSelf);
        Host.Run(2.1f);
        Assert.False(bar.gameObject.activeSelf);
        Assert.False(bossObject.activeSelf);

        portalObject.SendMessage("OnTriggerEnter2D", SoftBody(scene.Hero));
        Host.Run(0.6f);
        Assert.Equal(3f, visual.localPosition.y, 3);
        portalObject.SendMessage("OnTriggerExit2D", SoftBody(scene.Hero));
        Host.Run(0.6f);
        Assert.Equal(3f, visual.localPosition.y, 3);
        AssertNoException();
    }

    #endregion

    #region traps

    [Fact]
    public void TrapsHurtWhatEntersAndSpikesRiseAndHideOnTheirTimers()
    {
        GameplayScene scene = GameplayFixtures.Load(GameMode.Story, 1, 1);
        GameplayFixtures.Begin(scene);
        HeroComponentManager hero = scene.Hero;
        Collider2D wall = new GameObject("Wall").AddComponent<BoxCollider2D>();

        // A plain trap hits whatever impactable enters it for its damage; a wall is not one.
        Trap trap = new GameObject("Trap").AddComponent<Trap>();
        CombatFixtures.Set(trap, "damage", new Damage { value = 100f });
        trap.SendMessage("OnTriggerEnter2D", SoftBody(hero));
        trap.SendMessage("OnTriggerEnter2D", wall);
        Assert.Equal(0.9f, hero.StatManager.HealthRate, 3);

        // Rising spikes: raised after 0.5 s, their clip's event arms the damage, hidden 1 s later
        // (disarmed), raised again 1 s after that.
        GameObject spikes = new GameObject("BayChongBonLoop");
        spikes.SetActive(false);
        BoxCollider2D damageCollider = spikes.AddComponent<BoxCollider2D>();
        damageCollider.enabled = false;
        Animator animator = spikes.AddComponent<Animator>();
        BayChongBonLoop loop = spikes.AddComponent<BayChongBonLoop>();
        CombatFixtures.Set(loop, "damageCollider", damageCollider);
        CombatFixtures.Set(loop, "trapVisual", animator);
        CombatFixtures.Set(loop, "soundTrap", spikes.AddComponent<AudioSource>());
        CombatFixtures.Set(loop, "delayActive", 0.5f);
        CombatFixtures.Set(loop, "activeDuration", 1f);
        CombatFixtures.Set(loop, "deactiveDuration", 1f);
        spikes.SetActive(true);

        Host.Run(0.4f);
        Assert.NotEqual(Animator.StringToHash(Trap.raise), animator.GetCurrentAnimatorStateInfo(0).shortNameHash);
        Host.Run(0.2f);
        Assert.Equal(Animator.StringToHash(Trap.raise), animator.GetCurrentAnimatorStateInfo(0).shortNameHash);
        spikes.SendMessage(Trap.onActiveDamage);
        Assert.True(damageCollider.enabled);

        Host.Run(1f);
        Assert.Equal(Animator.StringToHash(Trap.hide), animator.GetCurrentAnimatorStateInfo(0).shortNameHash);
        Assert.False(damageCollider.enabled);
        Host.Run(1f);
        Assert.Equal(Animator.StringToHash(Trap.raise), animator.GetCurrentAnimatorStateInfo(0).shortNameHash);
        AssertNoException();
    }

    [Fact]
    public void LaserWarnsThenBurnsWhatItMeetsThenRests()
    {
        GameplayScene scene = GameplayFixtures.Load(GameMode.Story, 1, 1);
        GameplayFixtures.Begin(scene);

        // A laser left of the hero, aimed right at hero height: 1 s warning, 2 s burning, 2 s off.
        GameObject laserObject = new GameObject("LazerTrap");
        laserObject.SetActive(false);
        laserObject.transform.position = new Vector3(-5f, 0.5f, 0f);
        LazerTrap laser = laserObject.AddComponent<LazerTrap>();
        LineRenderer beam = laserObject.AddComponent<LineRenderer>();
        Transform beamEnd = Child(laserObject, "BeamEnd", Vector3.zero);
        CombatFixtures.Set(laser, "lazerLine", beam);
        CombatFixtures.Set(laser, "startPoint", laserObject.transform);
        CombatFixtures.Set(laser, "beamStart", laserObject.AddComponent<ParticleSystem>());
        CombatFixtures.Set(laser, "beamEnd", beamEnd);
        CombatFixtures.Set(laser, "impactableLayer", (LayerMask)(1 << CombatFixtures.HeroLayer));
        CombatFixtures.Set(laser, "damage", new Damage { value = 1f });
        laserObject.SetActive(true);

        Host.Run(0.5f);
        Assert.True(beam.enabled);
        Assert.Equal(0.02f, beam.startWidth);
        Assert.Equal(-0.25f, beamEnd.position.x, 3);
        Assert.Equal(1f, scene.Hero.StatManager.HealthRate);

        Host.Run(1f);
        Assert.Equal(0.1f, beam.startWidth);
        Assert.True(beamEnd.gameObject.activeSelf);
        Assert.True(scene.Hero.StatManager.HealthRate < 1f);

        Host.Run(2f);
        Assert.False(beam.enabled);
        Assert.False(beamEnd.gameObject.activeSelf);
        float health = scene.Hero.StatManager.HealthRate;
        Host.Run(1f);
        Assert.Equal(health, scene.Hero.StatManager.HealthRate);
        Host.Run(0.6f);
        Assert.True(beam.enabled);
        AssertNoException();
    }

    [Fact]
    public void TriggeredTrapsFireOnceAndAreSetBackWhenTheHeroRevives()
    {
        GameplayScene scene = GameplayFixtures.Load(GameMode.Story, 1, 1);
        GameplayFixtures.Begin(scene);
        Collider2D hero = SoftBody(scene.Hero);

        // A row of three spikes raised from 1 unit right of the trap, one every 0.2 s after 1 s.
        GameObject spike = new GameObject("MuiChong");
        spike.SetActive(false);
        BayHangChong row = new GameObject("BayHangChong").AddComponent<BayHangChong>();
        row.transform.position = new Vector3(5f, 0f, 0f);
        row.muiChongItem = new ObjectPoolItem { poolItem = spike };
        row.soLuong = 3;

        // A block that drops 0.3 s after it is touched.
        GameObject blockObject = new GameObject("FallBlock");
        blockObject.transform.position = new Vector3(3f, 2f, 0f);
        blockObject.AddComponent<BoxCollider2D>().isTrigger = true;
        FallBlock block = blockObject.AddComponent<FallBlock>();
        CombatFixtures.Set(block, "rigid2D", blockObject.AddComponent<Rigidbody2D>());
        Host.Run(0.1f);

        row.gameObject.SendMessage("OnTriggerEnter2D", hero);
        blockObject.SendMessage("OnTriggerEnter2D", hero);
        Host.Run(0.25f);
        Assert.Equal(2f, blockObject.transform.position.y, 3);
        Host.Run(0.5f);
        Assert.True(blockObject.transform.position.y < 2f);
        Host.Run(1f);
        Assert.Equal(new[] { 6f, 7f, 8f }, Spikes().Select(s => s.transform.position.x).OrderBy(x => x));
        row.gameObject.SendMessage("OnTriggerEnter2D", hero);
        Host.Run(1.5f);
        Assert.Equal(3, Spikes().Length);

        // The hero falls and revives at the checkpoint: the spikes are gone, the block is back,
        // and both fire again.
        GameplayFixtures.KillHero(scene);
        Host.Run(1.1f);
        Assert.True(scene.Hero.gameObject.activeSelf);
        Assert.Empty(Spikes());
        Assert.Equal(new Vector3(3f, 2f, 0f), blockObject.transform.position);
        Assert.True(blockObject.GetComponent<Rigidbody2D>().isKinematic);
        row.gameObject.SendMessage("OnTriggerEnter2D", hero);
        Host.Run(1.5f);
        Assert.Equal(3, Spikes().Length);
        AssertNoException();

        GameObject[] Spikes() => UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
            .Where(go => go.name.StartsWith("MuiChong(Clone)")).ToArray();
    }

    #endregion

    #region breakables

    [Fact]
    public void HiddenWallTakesOneHealthAHitCracksAndOpensWhenBroken()
    {
        GameplayScene scene = GameplayFixtures.Load(GameMode.Story, 1, 1);
        GameplayFixtures.Begin(scene);
        GameObject wallObject = new GameObject("HiddenWall");
        wallObject.SetActive(false);
        BoxCollider2D wallCollider = wallObject.AddComponent<BoxCollider2D>();
        HiddenWall wall = wallObject.AddComponent<HiddenWall>();
        SpriteRenderer visual = Child(wallObject, "Visual", Vector3.zero).gameObject.AddComponent<SpriteRenderer>();
        Sprite cracked = new Sprite();
        CombatFixtures.Set(wall, "objectCollider", wallCollider);
        CombatFixtures.Set(wall, "brokenVisual", visual);
        CombatFixtures.Set(wall, "brokenSprite2", cracked);
        CombatFixtures.Set(wall, "fxBroke", wallObject.AddComponent<ParticleSystem>());
        CombatFixtures.Set(wall, "originHealth", 3f);
        wallObject.SetActive(true);

        // Whatever the damage, each hit on the wall's collider costs one health.
        Trap blade = new GameObject("Blade").AddComponent<Trap>();
        CombatFixtures.Set(blade, "damage", new Damage { value = 500f });
        blade.SendMessage("OnTriggerEnter2D", wallCollider);
        Assert.True(wallObject.GetComponent<ParticleSystem>().isPlaying);
        Assert.Null(visual.sprite);
        Assert.True(wallCollider.enabled);

        // At one health left it shows the crack; the third hit opens it.
        blade.SendMessage("OnTriggerEnter2D", wallCollider);
        Assert.Same(cracked, visual.sprite);
        Assert.True(visual.gameObject.activeSelf);
        blade.SendMessage("OnTriggerEnter2D", wallCollider);
        Assert.False(visual.gameObject.activeSelf);
        Assert.False(wallCollider.enabled);
        AssertNoException();
    }

    #endregion

    #region enemies

    [Fact]
    public void EnemyFarFromTheHeroSleepsFrozenAndWakesWithItsMotion()
    {
        GameplayScene scene = GameplayFixtures.Load(GameMode.Story, 1, 1);
        GameplayFixtures.Begin(scene);
        // A samurai that sees no one patrols after 2 to 3 s of idling.
        EnemyComponentManager enemy = CombatFixtures.MakeEnemy(new Vector3(10f, 0f, 0f), 500f, 50f, 0.1f);
        Host.Run(3.2f);
        Assert.Equal(StateMachine.move, CombatFixtures.CurrentState(enemy));
        float velocity = enemy.Rigid2D.velocity.x;
        Assert.Equal(2f, Mathf.Abs(velocity), 3);

        // The hero goes more than 20 units away: the enemy stops where it is and its state
        // waits, though a patrol ends within 3 s.
        scene.Hero.Transform.position = new Vector3(-20f, 0f, 0f);
        Host.Run(0.1f);
        Vector3 asleep = enemy.Transform.position;
        Host.Run(4f);
        Assert.Equal(asleep, enemy.Transform.position);
        Assert.Equal(StateMachine.move, CombatFixtures.CurrentState(enemy));

        // Back within 20 units, it goes on at the speed it had.
        scene.Hero.Transform.position = Vector3.zero;
        Host.Step(Frame);
        Assert.Equal(velocity, enemy.Rigid2D.velocity.x, 3);
        AssertNoException();
    }

    [Fact]
    public void SniperHoldsItsPlaceAndShootsAtTheHeroOnItsCooldown()
    {
        GameplayScene scene = GameplayFixtures.Load(GameMode.Story, 1, 1);
        GameplayFixtures.Begin(scene);
        GameObject sniperObject = LevelFixtures.MakeEnemy(typeof(EnemyComponentManager), typeof(SniperStateMachine), typeof(EnemyMovement),
            typeof(SniperAttack), new Vector3(8f, 0f, 0f), 500f, 10f);
        SniperAttack rifle = sniperObject.GetComponentInChildren<SniperAttack>(true);
        CombatFixtures.Set(rifle, "startPoint", Child(rifle.gameObject, "Muzzle", new Vector3(0f, 0.5f, 0f)));
        CombatFixtures.Set(rifle, "targetBone", Child(rifle.gameObject, "Scope", Vector3.zero));
        CombatFixtures.Set(rifle, "whatIsBlock", (LayerMask)((1 << CombatFixtures.GroundLayer) | (1 << CombatFixtures.HeroLayer)));
        CombatFixtures.Set(rifle, "horizontalRange", 10f);
        CombatFixtures.Set(rifle, "cooldown", 2f);
        CombatFixtures.Set(rifle, "skillActions", Actions(0.2f));
        GameObject bullet = new GameObject("Bullet");
        bullet.SetActive(false);
        bullet.AddComponent<BoxCollider2D>().isTrigger = true;
        Rigidbody2D bulletBody = bullet.AddComponent<Rigidbody2D>();
        bulletBody.gravityScale = 0f;
        Projectile projectile = bullet.AddComponent<Projectile>();
        CombatFixtures.Set(projectile, "rigid2d", bulletBody);
        CombatFixtures.Set(projectile, "trans", bullet.transform);
        CombatFixtures.Set(rifle, "projectileItem", new ObjectPoolItem { poolItem = bullet });
        sniperObject.SetActive(true);
        EnemyComponentManager sniper = sniperObject.GetComponent<EnemyComponentManager>();

        // In sight, it aims at once but shoots only after half its cooldown, without moving.
        Host.Run(0.9f);
        Assert.Equal("Attack", CombatFixtures.CurrentState(sniper));
        Assert.Empty(Bullets());
        Host.Run(0.5f);
        Projectile fired = Assert.Single(Bullets());
        Assert.Equal(8f, sniper.Transform.position.x, 3);
        Assert.Equal(-30f, fired.GetComponent<Rigidbody2D>().velocity.x, 2);
        Assert.Equal(0f, fired.GetComponent<Rigidbody2D>().velocity.y, 2);

        // The bullet hits the hero for the sniper's attack; the next shot waits the full cooldown.
        fired.gameObject.SendMessage("OnTriggerEnter2D", SoftBody(scene.Hero));
        Assert.Equal(0.99f, scene.Hero.StatManager.HealthRate, 4);
        Assert.Empty(Bullets());
        Host.Run(1.5f);
        Assert.Empty(Bullets());
        Host.Run(0.6f);
        Assert.Single(Bullets());

        // Out of sight, it stands idle again.
        scene.Hero.Transform.position = new Vector3(-5f, 0f, 0f);
        Host.Run(0.1f);
        Assert.Equal(StateMachine.idle, CombatFixtures.CurrentState(sniper));

        // A bullet that rests a while where it hits (a disable delay) hurts only once.
        Projectile resting = Assert.Single(Bullets());
        CombatFixtures.Set(resting, "delayDisable", 0.5f);
        resting.gameObject.SendMessage("OnTriggerEnter2D", SoftBody(scene.Hero));
        resting.gameObject.SendMessage("OnTriggerEnter2D", SoftBody(scene.Hero));
        Assert.Equal(0.98f, scene.Hero.StatManager.HealthRate, 4);
        Assert.Equal(Vector2.zero, resting.GetComponent<Rigidbody2D>().velocity);
        Host.Run(0.6f);
        Assert.Empty(Bullets());
        AssertNoException();

        Projectile[] Bullets() => UnityEngine.Object.FindObjectsOfType<Projectile>();
    }

    [Fact]
    public void SkullSpearThrowerThrowsItsPooledSpearAsFastEachTime()
    {
        GameplayScene scene = GameplayFixtures.Load(GameMode.Story, 1, 1);
        GameplayFixtures.Begin(scene);
        GameObject throwerObject = LevelFixtures.MakeEnemy(typeof(EnemyComponentManager), typeof(SamuraiStateMachine), typeof(EnemyMovement),
            typeof(SkullSpearAttack), new Vector3(6f, 0f, 0f), 500f);
        SkullSpearAttack attack = throwerObject.GetComponentInChildren<SkullSpearAttack>(true);
        CombatFixtures.Set(attack, "horizontalRange", 8f);
        CombatFixtures.Set(attack, "skillActions", Actions(0.2f));
        CombatFixtures.Set(attack, "launchPosition", Child(attack.gameObject, "Hand", new Vector3(0f, 1f, 0f)));
        GameObject spearPrefab = new GameObject("Spear");
        spearPrefab.SetActive(false);
        SkullSpear spear = spearPrefab.AddComponent<SkullSpear>();
        CombatFixtures.Set(spear, "rig2d", spearPrefab.AddComponent<Rigidbody2D>());
        BoxCollider2D spearBox = spearPrefab.AddComponent<BoxCollider2D>();
        spearBox.isTrigger = true;
        CombatFixtures.Set(spear, "box2d", spearBox);
        CombatFixtures.Set(spear, "visualChild", Child(spearPrefab, "Visual"));
        CombatFixtures.Set(attack, "spearPoolItem", new ObjectPoolItem { poolItem = spearPrefab });
        throwerObject.SetActive(true);

        // The hero 6 units off, in sight and reach: the spear is hurled at it.
        SkullSpear thrown = null;
        StepUntil(() => (thrown = UnityEngine.Object.FindObjectOfType<SkullSpear>()) != null);
        float speed = thrown.GetComponent<Rigidbody2D>().velocity.x;
        Assert.True(speed < 0f);

        // It strikes the hero in flight and goes back to the pool; the next throw is as fast.
        thrown.gameObject.SendMessage("OnTriggerEnter2D", SoftBody(scene.Hero));
        Assert.Equal(0.99f, scene.Hero.StatManager.HealthRate, 4);
        StepUntil(() => (thrown = UnityEngine.Object.FindObjectOfType<SkullSpear>()) != null);
        Assert.Equal(speed, thrown.GetComponent<Rigidbody2D>().velocity.x, 3);
        AssertNoException();
    }

    [Fact]
    public void BossCutDownWhileHiddenShowsAgainAndTakesItsMarkersAway()
    {
        GameplayScene scene = GameplayFixtures.Load(GameMode.Story, 1, 1);
        GameplayFixtures.Begin(scene);
        // The Boss2 brain with its sink-and-ambush attack: it hides at 0.2 s, comes up above the
        // hero at 1 s and strikes at 1.2 s.
        GameObject bossObject = LevelFixtures.MakeEnemy(typeof(EnemyComponentManager), typeof(Boss2StateMachine), typeof(Boss2Movement),
            typeof(Boss2Attack4), new Vector3(3f, 0f, 0f), 1000f);
        Boss2Attack4 ambush = bossObject.GetComponentInChildren<Boss2Attack4>(true);
        GameObject impacter = Child(ambush.gameObject, "Impacter", Vector3.zero).gameObject;
        impacter.AddComponent<BoxCollider2D>().isTrigger = true;
        impacter.SetActive(false);
        CombatFixtures.Set(ambush, "skillImpacter", impacter.AddComponent<SkillImpacter>());
        GameObject marker = new GameObject("Warning");
        marker.SetActive(false);
        CombatFixtures.Set(ambush, "warningPoolItem", new ObjectPoolItem { poolItem = marker });
        GameObject sos = Child(ambush.gameObject, "Sos", Vector3.zero).gameObject;
        sos.SetActive(false);
        CombatFixtures.Set(ambush, "sosWarning", sos);
        CombatFixtures.Set(ambush, "skillActions", Actions(0.2f, 1f, 1.2f));
        CombatFixtures.Set(ambush, "animLength", 1.5f);
        CombatFixtures.Set(ambush, "horizontalRange", 5f);
        bossObject.SetActive(true);
        EnemyComponentManager boss = bossObject.GetComponent<EnemyComponentManager>();
        GameObject visual = bossObject.transform.Find("Visual").gameObject;

        // The hero in reach: the boss sinks out of sight and a marker follows the hero.
        Host.Run(0.6f);
        Assert.Equal(nameof(Boss2Attack4), CombatFixtures.CurrentState(boss));
        Assert.False(visual.activeSelf);
        Transform warning = CombatFixtures.Get<Transform>(ambush, "warningTransform");
        Assert.True(warning.gameObject.activeSelf);

        // Cut down while hidden: it shows again for its death and the marker goes.
        boss.StatManager.GetDamaged(new Damage { value = 1e6f });
        Assert.Equal(StateMachine.die, CombatFixtures.CurrentState(boss));
        Assert.True(visual.activeSelf);
        Assert.False(warning.gameObject.activeSelf);
        Assert.False(sos.activeSelf);
        AssertNoException();
    }

    [Fact]
    public void FlyersPatrolTheirWaypointsAndChaseThroughTheAir()
    {
        GameplayScene scene = GameplayFixtures.Load(GameMode.Story, 1, 1);
        GameplayFixtures.Begin(scene);
        // A mosquito hovering between two waypoints 3 units up, out of the hero's sight.
        GameObject mosquitoObject = LevelFixtures.MakeEnemy(typeof(EnemyComponentManager), typeof(MosquitoStateMachine),
            typeof(MosquitoMovement), typeof(MosquitoAttack), new Vector3(9f, 3f, 0f), 500f, 4f, true);
        CombatFixtures.Set(mosquitoObject.GetComponent<MosquitoMovement>(), "transMoveDest",
            new[] { LevelFixtures.Point(6f, 3f), LevelFixtures.Point(12f, 3f) });
        MosquitoAttack sting = mosquitoObject.GetComponentInChildren<MosquitoAttack>(true);
        GameObject stinger = Child(sting.gameObject, "Impacter", Vector3.zero).gameObject;
        stinger.SetActive(false);
        CombatFixtures.Set(sting, "skillImpacter", stinger.AddComponent<SkillImpacter>());
        mosquitoObject.SetActive(true);
        EnemyComponentManager mosquito = mosquitoObject.GetComponent<EnemyComponentManager>();

        // After 2 to 3 s idle it flies level to the first waypoint and idles there, then heads
        // for the second.
        Host.Run(5f);
        Assert.Equal(StateMachine.idle, CombatFixtures.CurrentState(mosquito));
        Assert.Equal(6f, mosquito.Transform.position.x, 0);
        Assert.Equal(3f, mosquito.Transform.position.y, 3);
        Host.Run(4f);
        Assert.True(mosquito.Transform.position.x > 7f);
        Assert.Equal(3f, mosquito.Transform.position.y, 3);

        // The hero comes beneath it: it dives straight at the hero and stings within reach.
        scene.Hero.Transform.position = new Vector3(mosquito.Transform.position.x + 2f, 0f, 0f);
        bool chased = false;
        for (int i = 0; i < 180 && CombatFixtures.CurrentState(mosquito) != "MosquitoAttack"; i++)
        {
            chased |= CombatFixtures.CurrentState(mosquito) == StateMachine.chase;
            Host.Step(Frame);
        }
        Assert.True(chased);
        Assert.Equal("MosquitoAttack", CombatFixtures.CurrentState(mosquito));
        Assert.InRange(mosquito.Transform.position.y, 0f, 1f);

        // A ghost skull chases at its own height instead.
        GameObject skullObject = LevelFixtures.MakeEnemy(typeof(EnemyComponentManager), typeof(GhostSkullStateMachine),
            typeof(GhostSkullMovement), typeof(GhostSkullAttack1), scene.Hero.Transform.position + new Vector3(-4f, 3f, 0f), 500f, 6f, true);
        CombatFixtures.Set(skullObject.GetComponent<GhostSkullMovement>(), "transMoveDest",
            new List<Transform> { LevelFixtures.Point(skullObject.transform.position.x, 3f) });
        skullObject.SetActive(true);
        EnemyComponentManager skull = skullObject.GetComponent<EnemyComponentManager>();
        Host.Run(0.5f);
        Assert.Equal(StateMachine.chase, CombatFixtures.CurrentState(skull));
        Assert.True(skull.Transform.position.x > scene.Hero.Transform.position.x - 4f);
        Assert.Equal(scene.Hero.Transform.position.y + 3f, skull.Transform.position.y, 3);
        AssertNoException();
    }

    #endregion

    #region trampolines

    [Fact]
    public void TrampolineLaunchesTheHeroFallingOntoIt()
    {
        GameplayScene scene = GameplayFixtures.Load(GameMode.Story, 1, 1);
        GameplayFixtures.Begin(scene, withHero: false);
        HeroComponentManager hero = LevelFixtures.MakeMecanimHero(scene, new Vector3(3f, 3f, 0f));

        GameObject padObject = new GameObject("Trampolines");
        padObject.SetActive(false);
        padObject.transform.position = new Vector3(3f, 0f, 0f);
        Trampolines pad = padObject.AddComponent<Trampolines>();
        SpineEffectAnimationEventTrigger spring = Child(padObject, "Visual", Vector3.zero).gameObject
            .AddComponent<SpineEffectAnimationEventTrigger>();
        Spine.Unity.SkeletonAnimation springSkeleton = spring.gameObject.AddComponent<Spine.Unity.SkeletonAnimation>();
        CombatFixtures.Set(spring, "skeletonAnimation", springSkeleton);
        CombatFixtures.Set(pad, "visualSpine", spring);
        CombatFixtures.Set(pad, "force", new Vector2(200f, 1000f));
        padObject.SetActive(true);

        // The hero drops onto the pad: it is set on the pad, faces the push and is thrown up.
        Host.Run(0.3f);
        Assert.Equal(StateMachine.jumpFall, CombatFixtures.CurrentState(hero));
        padObject.SendMessage("OnTriggerEnter2D", SoftBody(hero));
        Assert.Equal(StateMachine.forceJump, CombatFixtures.CurrentState(hero));
        Assert.Equal(new Vector2(4f, 20f), hero.Rigid2D.velocity);
        Assert.Equal(new Vector3(3f, 0f, 0f), hero.Transform.position);
        Assert.Equal(1, hero.CharacterMovement.Direction);
        Assert.Equal("Attack", springSkeleton.AnimationState.GetCurrent(0).Animation.Name);

        // It rises far above where it fell from, then comes down ahead of the pad.
        Host.Run(0.5f);
        Assert.True(hero.Transform.position.y > 5f);
        Assert.Equal(StateMachine.forceJump, CombatFixtures.CurrentState(hero));
        Host.Run(3f);
        Assert.Equal(0f, hero.Transform.position.y, 3);
        Assert.True(hero.Transform.position.x > 4f);
        AssertNoException();
    }

    #endregion

    #region ambush

    [Fact]
    public void AmbushAreaWallsTheHeroInUntilItsWaveIsDeadAndResetsOnRevival()
    {
        GameplayScene scene = GameplayFixtures.Load(GameMode.Story, 1, 1);
        GameplayFixtures.Begin(scene);
        Collider2D hero = SoftBody(scene.Hero);
        // A 10 unit arena around the hero whose wave is two enemies, 0.5 s and 1 s apart.
        GameObject areaObject = new GameObject("ClampAmbushArea");
        areaObject.SetActive(false);
        areaObject.transform.position = new Vector3(3f, 0f, 0f);
        ClampAmbushArea area = areaObject.AddComponent<ClampAmbushArea>();
        CombatFixtures.Set(area, "ambushWave", LevelFixtures.Wave(0.5f, 1f));
        CombatFixtures.Set(area, "areaSize", 10f);
        CombatFixtures.Set(area, "spawnShakePreset", ScriptableObject.CreateInstance<ShakePreset>());
        Transform leftWall = Child(areaObject, "LeftWall", Vector3.zero);
        Transform rightWall = Child(areaObject, "RightWall", Vector3.zero);
        Spine.Unity.SkeletonAnimation leftVisual = Child(areaObject, "LeftWallVisual", Vector3.zero).gameObject
            .AddComponent<Spine.Unity.SkeletonAnimation>();
        Spine.Unity.SkeletonAnimation rightVisual = Child(areaObject, "RightWallVisual", Vector3.zero).gameObject
            .AddComponent<Spine.Unity.SkeletonAnimation>();
        CombatFixtures.Set(area, "leftWall", leftWall);
        CombatFixtures.Set(area, "rightWall", rightWall);
        CombatFixtures.Set(area, "leftWallVisual", leftVisual);
        CombatFixtures.Set(area, "rightWallVisual", rightVisual);
        foreach (Transform wall in new[] { leftWall, rightWall })
        {
            wall.gameObject.layer = CombatFixtures.GroundLayer;
            wall.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 4f);
        }
        foreach (Transform part in new[] { leftWall, rightWall, leftVisual.transform, rightVisual.transform })
        {
            part.gameObject.SetActive(false);
        }
        int cleared = 0;
        CombatFixtures.Get<UnityEngine.Events.UnityEvent>(area, "onAmbushCleard").AddListener(() => cleared++);
        areaObject.SetActive(true);

        // The hero enters: walls rise at the arena's edges and the enemies come on their delays.
        areaObject.SendMessage("OnTriggerEnter2D", hero);
        Assert.True(leftWall.gameObject.activeSelf);
        Assert.Equal(new[] { -2f, 8f }, new[] { leftWall.position.x, rightWall.position.x });
        Host.Run(0.6f);
        Assert.Single(LevelFixtures.AliveEnemies());
        Host.Run(1.1f);
        EnemyComponentManager[] wave = LevelFixtures.AliveEnemies();
        Assert.Equal(2, wave.Length);
        Assert.All(wave, enemy => Assert.InRange(enemy.Transform.position.x, -2f, 8f));
        Assert.Equal("Idle", leftVisual.AnimationState.GetCurrent(0).Animation.Name);

        // One is killed, then the hero falls: on revival the walls are down, the kill is taken
        // back, the survivor is gone and the arena waits for the hero again.
        wave[0].StatManager.GetDamaged(new Damage { value = 1e9f });
        Assert.Equal(1, scene.Model.Kills);
        GameplayFixtures.KillHero(scene);
        Host.Run(1.1f);
        Assert.False(leftWall.gameObject.activeSelf);
        Assert.False(rightVisual.gameObject.activeSelf);
        Assert.Equal(0, scene.Model.Kills);
        Assert.Empty(LevelFixtures.AliveEnemies());

        // A revival while the wave is still coming stops it: its second enemy never comes.
        areaObject.SendMessage("OnTriggerEnter2D", hero);
        GameplayFixtures.KillHero(scene);
        Host.Run(1.1f);
        Host.Run(1f);
        Assert.Empty(LevelFixtures.AliveEnemies());

        // Entered again, it spawns the wave anew; when both die the walls fall and it closes.
        areaObject.SendMessage("OnTriggerEnter2D", hero);
        Host.Run(1.7f);
        Assert.Equal(2, LevelFixtures.AliveEnemies().Length);
        LevelFixtures.KillAll();
        Assert.Equal(1, cleared);
        Assert.False(leftWall.gameObject.activeSelf);
        Assert.Equal("Close", leftVisual.AnimationState.GetCurrent(0).Animation.Name);
        Host.Run(2.2f);
        Assert.False(areaObject.activeSelf);
        AssertNoException();
    }

    [Fact]
    public void AmbushPointSpawnsOnlyWhileTheHeroIsInside()
    {
        GameplayScene scene = GameplayFixtures.Load(GameMode.Story, 1, 1);
        GameplayFixtures.Begin(scene);
        Collider2D hero = SoftBody(scene.Hero);
        GameObject pointObject = new GameObject("AmbushPoint");
        pointObject.SetActive(false);
        pointObject.transform.position = new Vector3(3f, 0f, 0f);
        AmbushPoint point = pointObject.AddComponent<AmbushPoint>();
        CombatFixtures.Set(point, "ambushWave", LevelFixtures.Wave(0.5f, 0.5f));
        CombatFixtures.Set(point, "spawnShakePreset", ScriptableObject.CreateInstance<ShakePreset>());
        int cleared = 0;
        CombatFixtures.Get<UnityEngine.Events.UnityEvent>(point, "onAmbushCleard").AddListener(() => cleared++);
        pointObject.SetActive(true);

        pointObject.SendMessage("OnTriggerEnter2D", hero);
        Host.Run(0.6f);
        Assert.Single(LevelFixtures.AliveEnemies());

        // Outside, the wave waits; back inside, it goes on and the point closes after the last.
        pointObject.SendMessage("OnTriggerExit2D", hero);
        Host.Run(2f);
        Assert.Single(LevelFixtures.AliveEnemies());
        pointObject.SendMessage("OnTriggerEnter2D", hero);
        Host.Run(0.6f);
        Assert.Equal(2, LevelFixtures.AliveEnemies().Length);
        Assert.False(pointObject.activeSelf);

        LevelFixtures.KillAll();
        Assert.Equal(1, cleared);
        AssertNoException();
    }

    #endregion
}

/// <summary>
/// The host's part for the level pieces, enemies and tower floors: what the level scene and the
/// prefabs would hand the scripts, made from the project's own classes.
/// </summary>
public static class LevelFixtures
{
    /// <summary>
    /// An enemy as its prefab or the level holds it, inactive: the given manager, state machine,
    /// movement and attack (on a child named after its type: 0.5 s long, 1 s cooldown, reach 1.2
    /// by 1) over the body CombatFixtures gives its fighters, 10 attack and the given health, seeing
    /// the hero's layer within sightRadius. A flyer has no gravity.
    /// </summary>
    public static GameObject MakeEnemy(Type manager, Type machine, Type movement, Type attack, Vector3 position, float hp = 500f,
        float sightRadius = 8f, bool flying = false)
    {
        GameObject go = MakeBody(manager.Name, position, CombatFixtures.EnemyLayer, flying ? 0f : 3f);
        Component moves = go.AddComponent(movement);
        SetLayers(moves);
        CombatFixtures.Set(moves, "walkSpeed", 2f);
        CombatFixtures.Set(moves, "chaseSpeed", 4f);
        go.AddComponent<CharacterAnimation>();
        go.AddComponent(machine);
        CharacterSkill skill = (CharacterSkill)Child(go, attack.Name, Vector3.zero).gameObject.AddComponent(attack);
        CombatFixtures.Set(skill, "animLength", 0.5f);
        CombatFixtures.Set(skill, "cooldown", 1f);
        CombatFixtures.Set(skill, "horizontalRange", 1.2f);
        CombatFixtures.Set(skill, "verticleRange", 1f);
        EnemySkillManager skills = go.AddComponent<EnemySkillManager>();
        CombatFixtures.Set(skills, "characterAttacks", new List<CharacterSkill> { skill });
        CombatFixtures.Set(skills, "rayPointOpponentCheck", go.transform.Find("Center"));
        CombatFixtures.Set(skills, "sightRadius", sightRadius);
        CombatFixtures.Set(skills, "whatIsOpponent", (LayerMask)(1 << CombatFixtures.HeroLayer));
        AddStats(go, hp, 10f);
        go.AddComponent<CharacterEffectController>();
        AddParts(go, manager);
        return go;
    }

    /// <summary>
    /// The hero as the Mecanim hero prefab holds it (HeroAnimator over the Animator of its model,
    /// HeroAnimatorStateMachine, one melee attack and a darts slot), handed in as SpawnHero does.
    /// </summary>
    public static HeroComponentManager MakeMecanimHero(GameplayScene scene, Vector3 position)
    {
        GameObject go = MakeBody("Hero", position, CombatFixtures.HeroLayer, 3f);
        Child(go, "Model", Vector3.zero).gameObject.AddComponent<Animator>();
        go.AddComponent<HeroGearManager>();
        HeroMovement movement = go.AddComponent<HeroMovement>();
        SetLayers(movement);
        CombatFixtures.Set(movement, "fxSlide", Child(go, "FxSlide", Vector3.zero).gameObject);
        go.AddComponent<SkinnedMeshGhostShadow>();
        go.AddComponent<HeroAnimator>();
        go.AddComponent<HeroAnimatorStateMachine>();
        HeroSkillManager skills = go.AddComponent<HeroSkillManager>();
        CombatFixtures.Set(skills, "characterAttacks", new List<CharacterSkill>
        {
            Child(go, "Attack1", Vector3.zero).gameObject.AddComponent<HeroDefaultMeleeAttack>()
        });
        CombatFixtures.Set(skills, "dartsSkill", Child(go, "Darts", Vector3.zero).gameObject.AddComponent<CharacterSkill>());
        AddStats(go, 1000f, 10f);
        CombatFixtures.Set(go.AddComponent<HeroEffectController>(), "skeletonGhost", Child(go, "SkeletonGhost", Vector3.zero).gameObject);
        HeroComponentManager hero = (HeroComponentManager)AddParts(go, typeof(HeroComponentManager));
        CombatFixtures.SetStatic(typeof(GameplayController), "hero", hero);
        hero.InitAwake(scene.Input);
        hero.Intro();
        return hero;
    }

    /// <summary>
    /// An ambush wave of enemy 0 (the level's samurai) at level 1, one on the ground per delay.
    /// </summary>
    public static AmbushWave Wave(params float[] delays)
    {
        List<SYTENEX.Gameplay.EnemyInWave> enemies = new List<SYTENEX.Gameplay.EnemyInWave>();
        foreach (float delay in delays)
        {
            SYTENEX.Gameplay.EnemyInWave enemy = new SYTENEX.Gameplay.EnemyInWave();
            CombatFixtures.Set(enemy, "delaySpawn", delay);
            enemies.Add(enemy);
        }
        AmbushWave wave = new AmbushWave();
        CombatFixtures.Set(wave, "enemies", enemies);
        return wave;
    }

    /// <summary>
    /// The enemies standing in the level with health left.
    /// </summary>
    public static EnemyComponentManager[] AliveEnemies()
    {
        return UnityEngine.Object.FindObjectsOfType<EnemyComponentManager>().Where(enemy => enemy.StatManager.HealthRate > 0f).ToArray();
    }

    public static void KillAll()
    {
        foreach (EnemyComponentManager enemy in AliveEnemies())
        {
            enemy.StatManager.GetDamaged(new Damage { value = 1e9f });
        }
    }

    /// <summary>
    /// A point of the level, such as a flyer's waypoint.
    /// </summary>
    public static Transform Point(float x, float y)
    {
        Transform point = new GameObject("Point").transform;
        point.position = new Vector3(x, y, 0f);
        return point;
    }
}
