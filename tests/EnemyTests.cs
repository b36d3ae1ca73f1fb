/*
 * Runs each enemy script against a player at the origin through whole engine frames, then checks
 * its movement, shots, sounds, hits from skill zones, score, experience and the static live-enemy
 * counters. Each test builds its objects with helpers inherited from Scene and advances time with
 * Engine.Step or Engine.Run. It then reads the static fields of the game scripts. The theories
 * repeat one scenario over the enemy types, with the expected values for each type given in the
 * data rows.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Scene
{
    /// <summary>
    /// Each row gives the enemy type, its live-count class, the expected score and experience per
    /// kill, and the names of its shot and death sounds.
    /// </summary>
    [Theory]
    [InlineData(typeof(Enemy), typeof(SpawnObjEnemy), 75, 45, "Enemy_Laser", "Destroy_Enemy")]
    [InlineData(typeof(EnemyC4), typeof(SpawnObjEnemyC4), 180, 115, "EnemyC4_Bullet", "Destroy_Enemy")]
    [InlineData(typeof(EnemyC4_Tanker), typeof(SpawnObjEnemyC4_Tanker), 180, 115, "EnemyC4Tanker_Bullet", "Destroy_EnemyElit")]
    [InlineData(typeof(EnemyDestruction), typeof(SpawnObjDestruction), 180, 115, "BlackHole", "Destroy_EnemyElit")]
    [InlineData(typeof(EnemyWing), typeof(SpawnObjWing01), 180, 115, "Coloumb", "Destroy_EnemyElit")]
    public void Enemy_chases_the_player_shoots_and_dies_of_shield_hits(Type type, Type spawner, int score, int exp, string shot, string death)
    {
        // Reflection reaches the static M of whichever type the row names. With M at 2, the
        // expected experience is twice the row's value, for Enemy 45 × 2 = 90, while the score is
        // not scaled.
        type.GetField("M").SetValue(null, 2);
        var player = Thing("Player", 0, tag: "Player");
        var enemy = NewEnemy(type, 20, life: 2).gameObject;
        Engine.Step();
        Assert.Equal(1, Counter(spawner));
        Assert.Equal(1, SpawnEnemyRandom.limitSpawn);

        // Run(1.5f) is 75 frames. Starting 20 units out, the enemy must end 5.8 to 8 units from
        // the player, having fired exactly once.
        Engine.Run(1.5f);
        Assert.InRange(Distance(enemy, player), 5.8f, 8f);
        Assert.Equal(1, Sounds(shot));
        Assert.Equal(1, Alive("Bullet(Clone)"));

        Zone("Shield", enemy.transform.position.x);
        // In 0.5 s, or 25 frames, a life of 2 takes two shield hits, separated by the 0.2 s in
        // which a hit collider stays off. That gives two collide sounds, two damage particles and
        // one death.
        Engine.Run(0.5f);
        Assert.Equal(2, SpawnSkill.spawned);
        Assert.Equal(2, Sounds("Collide_Enemy"));
        Assert.Equal(2, Alive("Damage particle(Clone)"));
        Assert.Equal(score, GettingScore.score);
        Assert.Equal(exp * 2, Exp.exp);
        Assert.Equal(1, Sounds(death));
        Assert.Equal(1, Alive("Dead particle(Clone)"));
        Assert.Equal(0, Alive(type.Name));
        Assert.Equal(0, Counter(spawner));
        Assert.Equal(0, SpawnEnemyRandom.limitSpawn);
    }

    [Fact]
    public void EnemyBoss_fires_its_laser_and_dies_of_shield_hits()
    {
        EnemyBoss.M = 2;
        RotateLaser.spd = 5;
        Thing("Player", 0, tag: "Player");
        var boss = NewEnemy(typeof(EnemyBoss), 20, life: 2);
        var laser = new GameObject("Laser");
        laser.transform.parent = boss.transform;
        laser.SetActive(false);
        boss.Laser = laser;
        Engine.Step();
        Assert.Equal(1, SpawnObj_BOSS.limitSpawn);

        Engine.Run(1.5f);
        Assert.Equal(0, RotateLaser.spd);
        Assert.True(laser.activeSelf);

        Zone("Shield", boss.transform.position.x);
        Engine.Run(0.5f);
        Assert.Equal(2, Sounds("Collide_EnemyBOSS"));
        Assert.Equal(2, Alive("Damage particle(Clone)"));
        Assert.Equal(75, GettingScore.score);
        Assert.Equal(90, Exp.exp);
        Assert.Equal(1, Sounds("Destroy_EnemyBOSS"));
        Assert.Equal(1, Alive("Dead particle(Clone)"));
        Assert.Equal(0, Alive("EnemyBoss") + Alive("Laser"));
        Assert.Equal(0, SpawnObj_BOSS.limitSpawn);
    }

    [Theory]
    [InlineData(typeof(Enemy))]
    [InlineData(typeof(EnemyC4))]
    [InlineData(typeof(EnemyC4_Tanker))]
    [InlineData(typeof(EnemyDestruction))]
    [InlineData(typeof(EnemyWing))]
    [InlineData(typeof(EnemyBoss))]
    public void Enemies_close_to_their_stop_distance_hold_inside_the_band_and_back_off_when_closer(Type type)
    {
        var player = Thing("Player", 0, tag: "Player");
        var enemy = NewEnemy(type, 12, life: 1);
        enemy.ShootDistance = 0f;
        Engine.Step();
        // StopDistance is set only after the first step, so Start has already run when it takes
        // this value.
        enemy.StopDistance = 7f;

        Engine.Run(1);
        Assert.InRange(Distance(enemy.gameObject, player), 6.8f, 7f);

        enemy.transform.position = new Vector3(6.9f, 0, 0);
        Engine.Run(1);
        // This is exact equality: an enemy already inside the 6.8 to 7 band must not move at all
        // in 50 frames.
        Assert.Equal(6.9f, enemy.transform.position.x);

        // From 3 units the enemy must back off into the band, whose lower edge here is 6.79.
        enemy.transform.position = new Vector3(3, 0, 0);
        Engine.Run(1);
        Assert.InRange(Distance(enemy.gameObject, player), 6.79f, 7f);
    }

    [Fact]
    public void A_SpeedMin_zone_slows_an_enemy_to_two_and_leaving_it_gives_back_ten()
    {
        var enemy = NewEnemy(typeof(Enemy), 20, life: 1);
        var zone = Zone("SpeedMin", 20);
        Engine.Step();
        Engine.Step();
        // Precision 3 compares after rounding to three decimals.
        Assert.Equal(9.7f, enemy.Speed, 3);

        Engine.Run(1);
        Assert.Equal(2f, enemy.Speed);

        // Moving the zone 40 units away ends the overlap, so the next frame's trigger pass sends
        // OnTriggerExit2D to the enemy.
        zone.transform.position = new Vector3(-20, 0, 0);
        Engine.Step();
        Engine.Step();
        Assert.Equal(10f, enemy.Speed);
    }

    [Fact]
    public void A_hit_turns_the_collider_off_for_0_2_s_and_no_hit_lands_meanwhile()
    {
        var enemy = NewEnemy(typeof(Enemy), 20, life: 5);
        Zone("ParticleShield", 20);
        CircleCollider2D collider = enemy.GetComponent<CircleCollider2D>();
        Engine.Step();
        Assert.Equal(4f, enemy.life);
        Assert.False(collider.enabled);

        // 0.18 s is 9 frames, still inside the 0.2 s in which the collider is off, so the zone
        // cannot hit again. The next 2 frames pass that time, the re-enabled collider overlaps the
        // zone anew and a second point is lost.
        Engine.Run(0.18f);
        Assert.Equal(4f, enemy.life);

        Engine.Run(0.04f);
        Assert.Equal(3f, enemy.life);
    }

    [Theory]
    [InlineData(typeof(Enemy), typeof(SpawnObjEnemy), 75, 45)]
    [InlineData(typeof(EnemyC4), typeof(SpawnObjEnemyC4), 180, 115)]
    [InlineData(typeof(EnemyC4_Tanker), typeof(SpawnObjEnemyC4_Tanker), 180, 115)]
    [InlineData(typeof(EnemyDestruction), typeof(SpawnObjDestruction), 180, 115)]
    [InlineData(typeof(EnemyWing), typeof(SpawnObjWing01), 180, 115)]
    public void OneBlow_kills_with_score_and_exp_Explode_with_score_only_and_both_free_the_counters(Type type, Type spawner, int score, int exp)
    {
        // One enemy meets a OneBlow zone and the other an Explode zone. Both give their score, 2 ×
        // 75 = 150 for Enemy, but only the OneBlow kill adds experience.
        NewEnemy(type, 20, life: 5);
        Zone("OneBlow", 20);
        NewEnemy(type, -20, life: 5);
        Zone("Explode", -20);
        Engine.Step();
        Engine.Step();

        Assert.Equal(2 * score, GettingScore.score);
        Assert.Equal(exp, Exp.exp);
        Assert.Equal(0, Alive(type.Name));
        Assert.Equal(0, Counter(spawner));
        Assert.Equal(0, SpawnEnemyRandom.limitSpawn);
    }

    [Fact]
    public void The_boss_takes_its_static_damage_OneBlow_only_grants_exp_and_Explode_leaves_its_collider_on()
    {
        EnemyBoss.damage_1 = 3;
        EnemyBoss.damage_2 = 4;
        var tags = new[] { "ParticleShield", "LaserBeam", "OneBlow", "Explode" };
        var bosses = tags.Select((tag, i) => { Zone(tag, 20 * i); return NewEnemy(typeof(EnemyBoss), 20 * i, life: 10); }).ToArray();
        Engine.Step();

        // With damage_1 at 3, damage_2 at 4 and a life of 10, the ParticleShield and Explode
        // bosses drop to 7 and the LaserBeam boss to 6. The OneBlow boss keeps 10 while adding 45
        // experience.
        Assert.Equal(new[] { 7f, 6f, 10f, 7f }, bosses.Select(b => (float)b.life));
        Assert.Equal(45, Exp.exp);
        Assert.Equal(0, GettingScore.score);
        Assert.Equal(4, Alive("EnemyBoss"));
        Assert.Equal(0, Alive("Damage particle(Clone)"));
        Assert.True(bosses[3].GetComponent<CircleCollider2D>().enabled);
        Assert.False(bosses[0].GetComponent<CircleCollider2D>().enabled);
    }
}
