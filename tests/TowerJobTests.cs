using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using SYTENEX.Combat;
using SYTENEX.Combat.Tower;
using SYTENEX.Common.Pooling;
using SYTENEX.Data;
using SYTENEX.Gameplay;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameplayFixtures;
using EnemyInWave = SYTENEX.Combat.Tower.EnemyInWave;

/// <summary>
/// J8, gameplay side: TowerEnemySpawner runs the floor's waves (the random floor of
/// TowerLevelDesignCreator, as no floor config is held), clears the floor after the last wave, and
/// drops stones once the save time has run out.
/// </summary>
public class TowerJobTests : EngineTest
{
    [Fact]
    public void TowerFloorRunsItsWavesAndClearsAfterTheLast()
    {
        GameplayScene scene = Load(GameMode.Tower, towerLevel: 1);
        GiveSpawnerParts(scene.TowerSpawner);
        Begin(scene);
        // No floor asset: the random floor, two waves of three at floor 1.
        TowerLevelConfig floor = ScriptableObjectData.GameplayConfig.GetTowerLevelConfig();
        Assert.Equal(new[] { 3, 3 }, floor.Waves.Select(wave => wave.Enemies.Count));
        Text notice = scene.TowerSpawner.transform.Find("WaveNoti").GetComponent<Text>();

        // The first wave is announced 2 s after the start, its first enemy comes 2 s later at the
        // spawn points, at its level, with the spawn effect and a shake.
        Host.Run(2f);
        Assert.True(notice.gameObject.activeSelf);
        Assert.Equal("Wave 1", notice.text);
        Assert.Empty(LevelFixtures.AliveEnemies());
        Host.Run(2.1f);
        EnemyComponentManager first = Assert.Single(LevelFixtures.AliveEnemies());
        Assert.InRange(first.Transform.position.x, 93f, 107f);
        Assert.Equal(floor.Waves[0].Enemies[0].Level, first.StatManager.SpawnedLevel);
        Assert.NotEmpty(ProCamera2DShake.Instance.Shakes);

        // The rest come on their delays; when all three are killed the next wave starts at once.
        Host.Run(floor.Waves[0].Enemies.Skip(1).Sum(enemy => enemy.DelaySpawn) + 0.1f);
        Assert.Equal(3, LevelFixtures.AliveEnemies().Length);
        LevelFixtures.KillAll();
        Assert.Equal(3, scene.Model.Kills);
        Assert.Equal("Wave 2", notice.text);
        Host.Run(2.1f);
        Assert.Single(LevelFixtures.AliveEnemies());
        Host.Run(floor.Waves[1].Enemies.Skip(1).Sum(enemy => enemy.DelaySpawn) + 0.1f);
        Assert.Equal(3, LevelFixtures.AliveEnemies().Length);

        // The last kill clears the floor: recorded as cleared, in slow motion for 1.5 s.
        LevelFixtures.KillAll();
        Assert.Equal(0.3f, Time.timeScale);
        Assert.Equal(1, DataManager.Instance.TowerDataManager.FirstClearHighestLevel);
        Host.Run(1.6f);
        Assert.Equal(1f, Time.timeScale);
        // Paused in a slow motion, time stands still behind the panel past the effect's end, and
        // play resumes at full speed.
        scene.Controller.DoSlowMotionEffect(1.5f);
        scene.Input.OnPauseClicked();
        Host.Run(1.6f);
        Assert.Equal(0f, Time.timeScale);
        scene.Controller.KeepPlay();
        Assert.Equal(1f, Time.timeScale);
        CombatFixtures.AssertNoException();
    }

    [Fact]
    public void WhenTheSaveTimeRunsOutStonesFallAndAHeroOutOfTriesLosesAtOnce()
    {
        GameplayScene scene = Load(GameMode.Tower, towerLevel: 1);
        GiveSpawnerParts(scene.TowerSpawner);
        Begin(scene);
        Text timer = scene.DataView.transform.Find("TimeView/Timer").GetComponent<Text>();

        // The floor's 60 s tick down once a second from 2 s after the start; the time is over two
        // ticks after the timer shows 0.
        Host.Run(60.5f, 0.05f);
        Assert.Equal("00:01", timer.text);
        Host.Run(2f, 0.05f);
        Assert.Equal("00:00", timer.text);
        Assert.False(scene.TowerSpawner.IsSaveTimeOver);
        Host.Run(0.6f, 0.05f);
        Assert.True(scene.TowerSpawner.IsSaveTimeOver);
        Assert.True(scene.TowerSpawner.GetComponent<ParticleSystem>().isPlaying);

        // A second later stones start to drop from height 13 over the floor, about one a second.
        Host.Run(1.1f);
        FallenStone stone = Assert.Single(Stones());
        Assert.InRange(stone.transform.position.x, -10.5f, 10.5f);
        Assert.InRange(stone.transform.position.y, 5f, 13f);
        Host.Run(2f);
        Assert.InRange(Stones().Length, 2, 4);

        // A stone hurts the hero it falls on and breaks on anything else.
        stone.gameObject.SendMessage("OnTriggerEnter2D", CombatFixtures.SoftBody(scene.Hero));
        Assert.Equal(0.9f, scene.Hero.StatManager.HealthRate, 3);
        Vector3 where = stone.transform.position;
        stone.gameObject.SendMessage("OnTriggerEnter2D", new GameObject("Floor").AddComponent<BoxCollider2D>());
        Assert.False(stone.gameObject.activeSelf);
        GameObject dust = Object.FindObjectsOfType<Transform>().Single(t => t.name == "StoneBrokeFx(Clone)").gameObject;
        Assert.Equal(where, dust.transform.position);

        // The tower's one try is used by a revival; with the save time over, the next death ends
        // the run with no revival offered, and the stones stop.
        KillHero(scene);
        Host.Run(1.1f);
        Assert.Equal(0, scene.Controller.PlayerTryLeft);
        Assert.True(scene.Hero.gameObject.activeSelf);
        KillHero(scene);
        Host.Run(1.1f);
        Assert.False(scene.MoreTryView.gameObject.activeSelf);
        Assert.True(scene.LoseView.gameObject.activeSelf);
        Assert.False(scene.TowerSpawner.GetComponent<ParticleSystem>().isPlaying);
        int falling = Stones().Length;
        Host.Run(3f);
        Assert.Equal(falling, Stones().Length);
        CombatFixtures.AssertNoException();
    }

    [Fact]
    public void RandomFloorsGrowWithTheFloorAndEndOnTheirBoss()
    {
        // The enemy data's tiers: 1 = ids 0 and 1, 2 = id 2, 3 = id 3, mini-boss 4 = id 4, boss 5 = id 5.
        for (int seed = 0; seed < 10; seed++)
        {
            Random.InitState(seed);
            // Floors below 5: two waves of three, tier 1 or 2, the level floor/5 or one more, spawns
            // 2 to 3 s apart after a first one at 2 s; floor 4 never levels up.
            AssertFloor(1, new[] { 3, 3 }, new[] { 0, 1, 2 }, 0, 1, 2f, 3f, null);
            AssertFloor(4, new[] { 3, 3 }, new[] { 0, 1, 2 }, 0, 0, 2f, 3f, null);
            // Floor 5 adds a third wave led by the mini-boss, floor 10 one led by the boss; from 5
            // on waves hold five, 3.5 to 5.5 s apart.
            AssertFloor(5, new[] { 5, 5, 5 }, new[] { 0, 1, 2 }, 1, 2, 3.5f, 5.5f, 4);
            AssertFloor(10, new[] { 5, 5, 5 }, new[] { 0, 1, 2 }, 2, 3, 3.5f, 5.5f, 5);
            // Above 10, tier 3 joins by the floor's rates.
            AssertFloor(12, new[] { 5, 5 }, new[] { 0, 1, 2, 3 }, 2, 3, 3.5f, 5.5f, null);
        }
        // Every rolled tier is one the enemy data holds.
        Assert.DoesNotContain(Host.Log, line => line.StartsWith("Error"));
    }

    #region host's part

    private static void AssertFloor(int floor, int[] waveSizes, int[] ids, int minLevel, int maxLevel, float minDelay, float maxDelay,
        int? bossId)
    {
        TowerLevelConfig config = TowerLevelDesignCreator.CreateRandomTowerLevelConfig(floor);
        Assert.Equal(waveSizes, config.Waves.Select(wave => wave.Enemies.Count));
        foreach (TowerWave wave in config.Waves)
        {
            Assert.Equal(2f, wave.Enemies[0].DelaySpawn);
            Assert.All(wave.Enemies.Skip(1), enemy => Assert.InRange(enemy.DelaySpawn, minDelay, maxDelay));
            Assert.All(wave.Enemies, enemy => Assert.InRange(enemy.Level, minLevel, maxLevel));
        }
        EnemyInWave leader = config.Waves.Last().Enemies[0];
        IEnumerable<EnemyInWave> others = config.Waves.SelectMany(wave => wave.Enemies).Where(enemy => enemy != leader || bossId == null);
        Assert.All(others, enemy => Assert.Contains(enemy.EnemyId, ids));
        if (bossId != null)
        {
            Assert.Equal(bossId.Value, leader.EnemyId);
        }
    }

    /// <summary>
    /// What the Tower level gives its spawner besides what GameplayFixtures gives: the pooled stone
    /// prefab (a falling trap with its own break effect and shake).
    /// </summary>
    private static void GiveSpawnerParts(TowerEnemySpawner spawner)
    {
        GameObject stone = Prefab("Stone");
        stone.AddComponent<BoxCollider2D>().isTrigger = true;
        FallenStone fallenStone = stone.AddComponent<FallenStone>();
        CombatFixtures.Set(fallenStone, "rigid2D", stone.AddComponent<Rigidbody2D>());
        CombatFixtures.Set(fallenStone, "damage", new Damage { value = 100f });
        CombatFixtures.Set(fallenStone, "shakeOnBroke", ScriptableObject.CreateInstance<ShakePreset>());
        CombatFixtures.Set(fallenStone, "fxBroke", new ObjectPoolItem { poolItem = Prefab("StoneBrokeFx") });
        CombatFixtures.Set(spawner, "stonePoolItem", new ObjectPoolItem { poolItem = stone });
    }

    private static FallenStone[] Stones()
    {
        return Object.FindObjectsOfType<FallenStone>();
    }

    #endregion
}
