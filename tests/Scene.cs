/*
 * Base class for the game-script tests: it builds an empty scene and resets every static the
 * scripts share before each test. xUnit creates a new instance per test, so the constructor runs
 * once per test. Test parallelization is turned off because these statics, PlayerPrefs and the
 * redirected Console are shared by all tests. The helpers make named, tagged objects, collider
 * zones, spawn points and fully wired enemies, SpawnSkill and skill-lock managers. Tests then read
 * the results back by object name, by static counters and by the captured log.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene with the statics that the scripts read set, an
/// AudioManager for their sounds, and the log captured.
/// </summary>
public abstract class Scene
{
    /// <summary>
    /// Console output is redirected here, and Sounds counts the sound lines written to it.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    protected Scene()
    {
        Console.SetOut(log);
        Engine.LoadEmptyScene();
        Pause.isPaused = false;
        // These statics outlive a scene, so without this reset one test's score, exp, level or
        // counters would leak into the next.
        GettingScore.score = Exp.exp = Exp.level = SpawnSkill.spawned = 0;
        SpawnObjEnemy.limitSpawn = SpawnObjEnemyC4.limitSpawn = SpawnObjEnemyC4_Tanker.limitSpawn = SpawnObjDestruction.limitSpawn = 0;
        SpawnObjWing01.limitSpawn = SpawnObj_BOSS.limitSpawn = SpawnEnemyRandom.limitSpawn = Spawn_Particle_SKIN.limitSpawn = 0;
        // Every M starts at 1 and the boss damages at 1 and 2, so tests begin from the same
        // numbers.
        Enemy.M = EnemyC4.M = EnemyC4_Tanker.M = EnemyDestruction.M = EnemyWing.M = EnemyBoss.M = 1;
        EnemyBoss.damage_1 = 1;
        EnemyBoss.damage_2 = 2;
        // Clearing both the flags and the saved prefs makes each unlock test start with particle
        // and explode locked.
        SKILL_UPDATE_MANAGER.particle_unlock = SKILL_UPDATE_MANAGER.explode_unlock = false;
        PlayerPrefs.SetInt("Particle_unlock_system", 0);
        PlayerPrefs.SetInt("Explode_unlock_system", 0);
        var audio = new GameObject("AudioManager");
        audio.AddComponent<AudioSource>();
        // Each clip is named like one of the sound names that Sounds counts.
        audio.AddComponent<AudioManager>().clips = new[] { "Enemy_Laser", "EnemyC4_Bullet", "EnemyC4Tanker_Bullet", "BlackHole", "Coloumb",
            "Collide_Enemy", "Collide_EnemyBOSS", "Destroy_Enemy", "Destroy_EnemyElit", "Destroy_EnemyBOSS" }.Select(n => new AudioClip { name = n }).ToArray();
    }

    /// <summary>
    /// The whole suffix must match: a line ending "] Sound Destroy_EnemyElit" does not count for
    /// Destroy_Enemy, and Trim drops any trailing '\r' after the split.
    /// </summary>
    protected int Sounds(string name) => log.ToString().Split('\n').Count(line => line.Trim().EndsWith("] Sound " + name));

    /// <summary>
    /// Names must match exactly, so clones are counted as "Name(Clone)".
    /// </summary>
    protected static int Alive(string name) => Engine.Scene.Count(o => o.name == name);

    /// <summary>
    /// Reads a spawner's static limitSpawn by reflection; a type without that public static field
    /// makes GetField return null and the call throws.
    /// </summary>
    protected static int Counter(Type spawner) => (int)spawner.GetField("limitSpawn").GetValue(null);

    protected static GameObject Thing(string name, float x, float y = 0, string tag = "Untagged")
    {
        var thing = new GameObject(name) { tag = tag };
        thing.transform.position = new Vector3(x, y, 0);
        return thing;
    }

    protected static GameObject Zone(string tag, float x, float y = 0)
    {
        // The zone's name and tag are the same, and a circle of radius 3 lets a test reach objects
        // near a point, such as a spawn point or an enemy.
        var zone = Thing(tag, x, y, tag);
        zone.AddComponent<CircleCollider2D>().radius = 3;
        return zone;
    }

    /// <summary>
    /// Every point sits at x 0, so tests tell points apart by y alone.
    /// </summary>
    protected static Transform[] Points(params float[] ys) => ys.Select(y => Thing("Spawn point", 0, y).transform).ToArray();

    /// <summary>An enemy of the given type with its collider and prefabs, shooting within 10 units every 5 s.</summary>
    protected static dynamic NewEnemy(Type type, GameObject enemy, float life)
    {
        // The collider goes on before the script is added.
        enemy.AddComponent<CircleCollider2D>();
        dynamic script = enemy.AddComponent(type);
        script.life = life;
        script.ShootDistance = 10f;
        // Setting the minimum and maximum to the same value fixes the shooting gap at 5.
        script.MinSS = script.MaxSS = 5f;
        script.ParticlePrefabsDamage = Engine.Prefab("Damage particle");
        script.ParticlePrefabsDead = Engine.Prefab("Dead particle");
        // The boss gets no bullet prefab.
        if (type != typeof(EnemyBoss))
            script.PrefabsBullet = Engine.Prefab("Bullet");
        return script;
    }

    protected static dynamic NewEnemy(Type type, float x, float life, float y = 0) => NewEnemy(type, Thing(type.Name, x, y), life);

    /// <summary>SpawnSkill with two spawn points and a prefab for each power-up, named like its field.</summary>
    protected static SpawnSkill Skills()
    {
        var skills = Thing("SpawnSkill", 0).AddComponent<SpawnSkill>();
        skills.SpawnPoints = Points(50, -50);
        // All seven slots start empty; filling them is left to SpawnSkill itself.
        skills.Prefabs = new GameObject[7];
        // Only GameObject fields declared on SpawnSkill itself get a prefab, named like the field;
        // ParticleChance, for example, clones to "ParticleChance(Clone)".
        foreach (var field in typeof(SpawnSkill).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.DeclaringType == typeof(SpawnSkill)))
            field.SetValue(skills, Engine.Prefab(field.Name));
        return skills;
    }

    /// <summary>The skill menu's lock manager, one lock button and image for each skill.</summary>
    protected static SKILL_UPDATE_MANAGER Locks()
    {
        var locks = Thing("SKILL_UPDATE_MANAGER", 0).AddComponent<SKILL_UPDATE_MANAGER>();
        (GameObject, Image, Sprite) Lock(string skill) =>
            (Thing(skill + " lock", 0), Thing(skill + " image", 0).AddComponent<Image>(), new Sprite { name = skill + " unlocked" });
        (locks.Button_Particle_OFF, locks.SKILL_Particle_Image, locks.Particle_UNLOKCED) = Lock("Particle");
        (locks.SetOFF_Button_Particle, locks.SKILL_Image_Particle, locks.UNLOKCED_Particle) = (locks.Button_Particle_OFF, locks.SKILL_Particle_Image, locks.Particle_UNLOKCED);
        (locks.Button_Explode_OFF, locks.SKILL_Explode_Image, locks.Explode_UNLOKCED) = Lock("Explode");
        (locks.SetOFF_Button_explode, locks.SKILL_Image_explode, locks.UNLOKCED_explode) = (locks.Button_Explode_OFF, locks.SKILL_Explode_Image, locks.Explode_UNLOKCED);
        (locks.Button_LaserBeamOFF, locks.SKILL_Laser_Image, locks.Laser_UNLOKCED) = Lock("Laser");
        (locks.Button_OneBLOW_OFF, locks.SKILL_ONEBLOW_Image, locks.ONEBLOW_UNLOKCED) = Lock("One blow");
        return locks;
    }

    /// <summary>
    /// Measures only x and y.
    /// </summary>
    protected static float Distance(GameObject a, GameObject b) => Vector2.Distance(a.transform.position, b.transform.position);
}
