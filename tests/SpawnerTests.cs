/*
 * Tests the spawners by running the engine for set times and counting live clones by name, then
 * checking positions, rotations and the static counters. Each test wires one spawner or more with
 * spawn points at x 0 and a named prefab. Timing windows bracket the expected spawn moments, so
 * the few extra hundredths in each wait absorb step granularity. The last test pauses the whole
 * scene and checks that nothing moves, spawns or relevels until the game resumes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpawnerTests : Scene
{
    /// <summary>
    /// Positions must match exactly, so a clone offset from its point fails.
    /// </summary>
    static bool AtAPoint(GameObject spawned, Transform[] points) => points.Any(p => p.position.Equals(spawned.transform.position));

    [Fact]
    public void SpawnObjWing01_spawns_one_wing_a_point_each_period_while_at_most_3_live()
    {
        var spawner = Thing("SpawnObjWing01", 0).AddComponent<SpawnObjWing01>();
        spawner.SpawnPoints = Points(100, -100);
        spawner.Prefabs = Engine.Prefab("EnemyWing");
        // Making the prefab itself an EnemyWing with life 3 means every clone carries that script.
        NewEnemy(typeof(EnemyWing), spawner.Prefabs, 3);
        Engine.Run(2.1f);
        Assert.Equal(2, Alive("EnemyWing(Clone)"));
        // The counter rises by one per wing, so one wave on two points gives 2, a second wave at 2
        // gives 4, and at 4 no further wave comes.
        Assert.Equal(2, SpawnObjWing01.limitSpawn);

        Engine.Run(1);
        Assert.Equal(4, Alive("EnemyWing(Clone)"));
        Assert.All(Engine.Scene.Where(o => o.name == "EnemyWing(Clone)"), wing => Assert.True(AtAPoint(wing, spawner.SpawnPoints)));

        Engine.Run(3);
        Assert.Equal(4, Alive("EnemyWing(Clone)"));
    }

    [Fact]
    public void SpawnObj_BOSS_spawns_only_while_no_boss_lives_and_the_next_30_to_39_s_later()
    {
        var spawner = Thing("SpawnObj_BOSS", 0).AddComponent<SpawnObj_BOSS>();
        spawner.SpawnPoints = Points(50);
        spawner.Prefabs = Engine.Prefab("EnemyBoss");
        // A life of 1 lets the shield zone below destroy the boss.
        NewEnemy(typeof(EnemyBoss), spawner.Prefabs, 1);
        Engine.Run(2.1f);
        Assert.Equal(1, SpawnObj_BOSS.limitSpawn);

        Engine.Run(40);
        Assert.Equal(1, Alive("EnemyBoss(Clone)"));

        // The zone sits on the boss's only spawn point at y 50.
        var shield = Zone("Shield", 0, 50);
        Engine.Run(0.1f);
        shield.SetActive(false);
        Assert.Equal(0, SpawnObj_BOSS.limitSpawn);
        // The kill happens at about 0.1 s; 29.8 s later, under 30 s have passed, and 9.4 s more
        // brings the total to about 39.3, past 39.
        Engine.Run(29.8f);
        Assert.Equal(0, Alive("EnemyBoss(Clone)"));
        Engine.Run(9.4f);
        Assert.Equal(1, Alive("EnemyBoss(Clone)"));
    }

    [Fact]
    public void SpawnObstacle_spawns_one_a_point_every_8_s_and_skips_a_spawn_due_while_paused()
    {
        // The period is static and is set before the spawner starts.
        SpawnObstacle.TimeBettwenSpawn = 8;
        var spawner = Thing("SpawnObstacle", 0).AddComponent<SpawnObstacle>();
        spawner.SpawnPoints = Points(10, -10);
        spawner.Prefabs = Engine.Prefab("Obstacle");
        // The first wave comes near 2 s and the next 8 s later, at about 10 s, so 9.92 s shows two
        // obstacles and 10.02 s shows four.
        Engine.Run(2.02f);
        Assert.Equal(2, Alive("Obstacle(Clone)"));
        Engine.Run(7.9f);
        Assert.Equal(2, Alive("Obstacle(Clone)"));
        Engine.Run(0.1f);
        Assert.Equal(4, Alive("Obstacle(Clone)"));

        Pause.isPaused = true;
        // The spawn due at about 18 s falls inside the pause; after the pause, none comes by 25.92
        // s and two arrive by 26.12 s, so the due spawn is skipped, not delayed.
        Engine.Run(8);
        Pause.isPaused = false;
        Engine.Run(7.9f);
        Assert.Equal(4, Alive("Obstacle(Clone)"));
        Engine.Run(0.2f);
        Assert.Equal(6, Alive("Obstacle(Clone)"));
    }

    [Fact]
    public void SpawnRotateObj_spawns_a_turned_object_at_a_point_and_destroys_it_Destroytime_later()
    {
        var spawner = Thing("SpawnRotateObj", 0).AddComponent<SpawnRotateObj>();
        spawner.SpawnPoints = Points(10, -10);
        spawner.Prefabs = Engine.Prefab("Meteor");
        // Setting min and max to the same value fixes the gap at 1 s.
        spawner.spawnTimeMin = spawner.spawnTimeMax = 1;
        spawner.RotateZ = 45;
        spawner.Destroytime = 0.5f;
        Engine.Run(1.02f);
        var meteor = Assert.Single(Engine.Scene, o => o.name == "Meteor(Clone)");
        Assert.Equal(45, meteor.transform.rotation.eulerAngles.z);
        Assert.True(AtAPoint(meteor, spawner.SpawnPoints));

        Engine.Run(0.5f);
        Assert.Equal(0, Alive("Meteor(Clone)"));
    }

    [Fact]
    public void Spawn_Particle_SKIN_spawns_one_a_point_at_min_to_max_gaps()
    {
        var spawner = Thing("Spawn_Particle_SKIN", 0).AddComponent<Spawn_Particle_SKIN>();
        spawner.SpawnPoints = Points(10, -10);
        spawner.Prefabs = Engine.Prefab("Skin particle");
        // A fixed 1 s gap with two points gives 2 clones by 2.02 s and 4 by 3.12 s.
        spawner.min = spawner.max = 1;
        Engine.Run(2.02f);
        Assert.Equal(2, Alive("Skin particle(Clone)"));
        Engine.Run(1.1f);
        Assert.Equal(4, Alive("Skin particle(Clone)"));
    }

    [Fact]
    public void SpawnSkill_counts_time_only_at_six_shield_hits_then_spawns_one_power_up_a_point()
    {
        // At level 70 every skill is unlocked, so all seven slots must be filled.
        Exp.level = 70;
        var skills = Skills();
        // Five shield hits are one short of six, so no power-up spawns in 3 s.
        SpawnSkill.spawned = 5;
        Engine.Run(3);
        Assert.All(skills.Prefabs, Assert.NotNull);
        // Every power-up prefab is named after a field ending in "Chance", so the suffix counts
        // all kinds.
        int PowerUps() => Engine.Scene.Count(o => o.name.EndsWith("Chance(Clone)"));
        Assert.Equal(0, PowerUps());

        SpawnSkill.spawned = 6;
        Engine.Run(2.1f);
        Assert.Equal(2, PowerUps());
        // Spawning resets the hit count to zero, which is why 10 more seconds add nothing.
        Assert.Equal(0, SpawnSkill.spawned);
        Engine.Run(10);
        Assert.Equal(2, PowerUps());

        SpawnSkill.spawned = 6;
        // The second wave takes longer: none by 4.9 s, two by 9.2 s.
        Engine.Run(4.9f);
        Assert.Equal(2, PowerUps());
        Engine.Run(4.3f);
        Assert.Equal(4, PowerUps());

        // Below level 20 the locked slots are empty: each point still gets one unlocked power-up.
        Engine.LoadEmptyScene();
        Exp.level = 0;
        // With ten points, any point left without a power-up would show as fewer than ten clones.
        Skills().SpawnPoints = Points(0, 1, 2, 3, 4, 5, 6, 7, 8, 9);
        SpawnSkill.spawned = 6;
        Engine.Run(2.1f);
        Assert.Equal(10, PowerUps());
        Assert.Equal(0, SpawnSkill.spawned);
    }

    [Fact]
    public void While_paused_enemies_spawners_and_the_level_stand_still()
    {
        Thing("Player", 0, tag: "Player");
        // The enemy starts 20 units above the player at the origin, and a shoot distance of 30
        // puts the player in range.
        var enemy = NewEnemy(typeof(Enemy), 0, life: 1, y: 20);
        enemy.ShootDistance = 30f;
        Thing("Exp", 0).AddComponent<Exp>();
        Exp.exp = 500;
        var wings = Thing("SpawnObjWing01", 0).AddComponent<SpawnObjWing01>();
        wings.SpawnPoints = Points(100);
        wings.Prefabs = Engine.Prefab("Wing");
        var bosses = Thing("SpawnObj_BOSS", 0).AddComponent<SpawnObj_BOSS>();
        bosses.SpawnPoints = Points(100);
        bosses.Prefabs = Engine.Prefab("Boss");
        var particles = Thing("Spawn_Particle_SKIN", 0).AddComponent<Spawn_Particle_SKIN>();
        particles.SpawnPoints = Points(100);
        particles.Prefabs = Engine.Prefab("Skin particle");
        var rotating = Thing("SpawnRotateObj", 0).AddComponent<SpawnRotateObj>();
        rotating.SpawnPoints = Points(100);
        rotating.Prefabs = Engine.Prefab("Meteor");
        rotating.spawnTimeMin = rotating.spawnTimeMax = rotating.Destroytime = 1;
        // The level is set to 70 while the exp of 500 maps to level 5, so a level that still reads
        // 70 proves Exp did not update while paused.
        Exp.level = 70;
        Skills();
        // Six hits make the power-up spawner due as soon as the game resumes.
        SpawnSkill.spawned = 6;
        string[] spawned = { "Wing(Clone)", "Boss(Clone)", "Skin particle(Clone)", "Meteor(Clone)", "ShieldChance(Clone)", "Bullet(Clone)" };

        Pause.isPaused = true;
        Engine.Run(5);
        Assert.Equal(20, enemy.transform.position.y);
        Assert.All(spawned, name => Assert.Equal(0, Alive(name)));
        Assert.Equal(70, Exp.level);

        Pause.isPaused = false;
        Engine.Run(2.5f);
        Assert.True(enemy.transform.position.y < 20);
        Assert.Equal(5, Exp.level);
        // After 2.5 s of play the level has dropped to 5, and at least five of the six clone
        // kinds, counted together, have appeared.
        Assert.True(spawned.Sum(Alive) >= 5);
    }
}
