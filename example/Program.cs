// The start: does the Unity host's part for the scripts of src/ on the engine stand-in. It shows
// the menu scene, runs the game scene for 45 s of game time (7 s of them paused), shows the menu
// scene again, and prints what happened.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The menu runs before and after the game. LoadEmptyScene keeps static fields and PlayerPrefs, so
// the second menu prints the level and static values that the game left behind.
Menu();
Game();
Menu();

// Places a new object on a circle around the origin in the xy plane. Degrees 180 and distance 15
// give about (-15, 0, 0), and the defaults put it at the origin with the Untagged tag.
static GameObject Thing(string name, float degrees = 0, float distance = 0, string tag = "Untagged")
{
    var thing = new GameObject(name) { tag = tag };
    double angle = degrees * Math.PI / 180;
    thing.transform.position = new Vector3((float)(distance * Math.Cos(angle)), (float)(distance * Math.Sin(angle)), 0);
    return thing;
}

// A skill zone is named and tagged with the skill itself and has a collider of radius 1.5. An
// enemy collider of the default radius 0.5 therefore touches it within 2 units of its centre.
static void Zone(string tag, float degrees, float distance) =>
    Thing(tag, degrees, distance, tag).AddComponent<CircleCollider2D>().radius = 1.5f;

// Spawn points lie 16 units out, one unit past the 15 at which the placed enemies start.
static Transform[] Points(params float[] degrees) => degrees.Select(d => Thing("Spawn point", d, 16).transform).ToArray();

// An enemy with its collider, shooting within 10 units every 2 to 4 s.
static dynamic Enemy<T>(GameObject enemy, float life) where T : MonoBehaviour, new()
{
    // The fields are set through dynamic, so the same names reach every enemy type. A type that
    // lacks one of them throws at run time, not at compile time.
    enemy.tag = "Enemy";
    enemy.AddComponent<CircleCollider2D>();
    dynamic script = enemy.AddComponent<T>();
    script.ShootDistance = 10f;
    script.MinSS = 2f;
    script.MaxSS = 4f;
    script.ParticlePrefabsDamage = Engine.Prefab("Damage particle");
    script.ParticlePrefabsDead = Engine.Prefab("Dead particle");
    script.life = life;
    // The boss gets an inactive child laser instead of a bullet prefab. When enemy is a prefab,
    // the parent setter takes the laser out of the scene with it, and Instantiate later copies it
    // along with the boss.
    if (typeof(T) != typeof(EnemyBoss))
        script.PrefabsBullet = Engine.Prefab("Bullet");
    else
    {
        var laser = new GameObject("Boss laser");
        laser.transform.parent = enemy.transform;
        laser.SetActive(false);
        script.Laser = laser;
    }
    return script;
}

static void Game()
{
    Console.WriteLine("== Game scene ==");
    // Building starts from an empty scene at Time.time 0, so nothing from the menu scene remains.
    Engine.LoadEmptyScene();
    Thing("Player", tag: "Player");
    var audio = Thing("AudioManager");
    audio.AddComponent<AudioSource>();
    // AudioManager plays by name, so a Play call for a name missing from this list makes no sound.
    audio.AddComponent<AudioManager>().clips = new[] { "Enemy_Laser", "EnemyC4_Bullet", "EnemyC4Tanker_Bullet", "BlackHole", "Coloumb",
        "Collide_Enemy", "Collide_EnemyBOSS", "Destroy_Enemy", "Destroy_EnemyElit", "Destroy_EnemyBOSS" }.Select(n => new AudioClip { name = n }).ToArray();
    Thing("Exp").AddComponent<Exp>();

    // One enemy of each type comes in from 15 units away and meets the player's skills on its way.
    Enemy<Enemy>(Thing("Enemy", 0, 15), 6);
    // Along each enemy's line of approach, zones sit 11 and 7 units from the player, so the enemy
    // reaches the outer one first.
    Zone("SpeedMin", 0, 11);
    Zone("Shield", 0, 7);
    Enemy<EnemyC4>(Thing("EnemyC4", 180, 15), 3);
    Zone("ShieldAllWay", 180, 11);
    Zone("ParticleShield", 180, 7);
    Enemy<EnemyC4_Tanker>(Thing("EnemyC4_Tanker", 45, 15), 3);
    Zone("BOOST", 45, 11);
    Zone("ShieldDoubleSize", 45, 7);
    Enemy<EnemyDestruction>(Thing("EnemyDestruction", 135, 15), 3);
    Zone("OneBlow", 135, 7);
    Enemy<EnemyWing>(Thing("EnemyWing", 225, 15), 3);
    Zone("Explode", 225, 7);
    Enemy<EnemyBoss>(Thing("EnemyBoss", 315, 15), 4);
    Zone("OneBlow", 315, 11);
    Zone("LaserBeam", 315, 7);

    // Spawned wings come from the north, to a laser beam, and from the south, to a shield.
    var wings = Thing("SpawnObjWing01").AddComponent<SpawnObjWing01>();
    wings.SpawnPoints = Points(90, 270);
    wings.Prefabs = Engine.Prefab("EnemyWing");
    // This configures the prefab itself, so every copy made by Instantiate carries these fields.
    // The same holds for the boss prefab below.
    Enemy<EnemyWing>(wings.Prefabs, 3);
    wings.TimeBettwenSpawn = 3;
    Zone("LaserBeam", 90, 7);
    Zone("Shield", 270, 7);
    EnemyWing.M = 3;

    var bosses = Thing("SpawnObj_BOSS").AddComponent<SpawnObj_BOSS>();
    bosses.SpawnPoints = Points(315);
    bosses.Prefabs = Engine.Prefab("EnemyBoss");
    Enemy<EnemyBoss>(bosses.Prefabs, 4);
    RotateLaser.spd = 90;

    var obstacles = Thing("SpawnObstacle").AddComponent<SpawnObstacle>();
    obstacles.SpawnPoints = Points(60, 240);
    obstacles.Prefabs = Engine.Prefab("Obstacle");

    var rotating = Thing("SpawnRotateObj").AddComponent<SpawnRotateObj>();
    rotating.SpawnPoints = Points(30, 210);
    rotating.Prefabs = Engine.Prefab("Meteor");
    rotating.spawnTimeMin = 3;
    rotating.spawnTimeMax = 5;
    rotating.RotateZ = 45;
    rotating.Destroytime = 6;

    var particles = Thing("Spawn_Particle_SKIN").AddComponent<Spawn_Particle_SKIN>();
    particles.SpawnPoints = Points(120, 300);
    particles.Prefabs = Engine.Prefab("Skin particle");
    particles.min = 2;
    particles.max = 4;

    var skills = Thing("SpawnSkill").AddComponent<SpawnSkill>();
    skills.SpawnPoints = Points(150, 330);
    skills.Prefabs = new GameObject[7];
    skills.ShieldChance = Engine.Prefab("ShieldChance");
    skills.BoostChance = Engine.Prefab("BoostChance");
    skills.ExplodeChance = Engine.Prefab("ExplodeChance");
    skills.LaserBeamChance = Engine.Prefab("LaserBeamChance");
    skills.DoubleSizeChance = Engine.Prefab("DoubleSizeChance");
    skills.ParticleChance = Engine.Prefab("ParticleChance");
    skills.OneBlowChance = Engine.Prefab("OneBlowChance");

    // Run rounds the seconds to whole 0.02 s frames, so 0.58 s is 29 frames. The runs 0.58 + 19.42
    // + 7 + 18 make 45 s, with Time.time at 27 when play resumes.
    Engine.Run(0.58f);
    Report("Enemies in range");
    Engine.Run(19.42f);
    Report("Paused");
    // Engine time keeps advancing while paused; only scripts that check Pause.isPaused themselves,
    // as Exp does, stand still.
    Pause.isPaused = true;
    Engine.Run(7);
    Pause.isPaused = false;
    Report("Resumed");
    Engine.Run(18);
    Report("After 45 s");
}

static void Report(string title)
{
    Console.WriteLine($"-- {title} at {Time.time:0.00} s: score {GettingScore.score}, exp {Exp.exp}, level {Exp.level}, SpawnSkill.spawned {SpawnSkill.spawned}, RotateLaser.spd {RotateLaser.spd}");
    Console.WriteLine($"   limitSpawn: SpawnObjEnemy {SpawnObjEnemy.limitSpawn}, SpawnObjEnemyC4 {SpawnObjEnemyC4.limitSpawn}, SpawnObjEnemyC4_Tanker {SpawnObjEnemyC4_Tanker.limitSpawn}, "
        + $"SpawnObjDestruction {SpawnObjDestruction.limitSpawn}, SpawnObjWing01 {SpawnObjWing01.limitSpawn}, SpawnObj_BOSS {SpawnObj_BOSS.limitSpawn}, SpawnEnemyRandom {SpawnEnemyRandom.limitSpawn}, Spawn_Particle_SKIN {Spawn_Particle_SKIN.limitSpawn}");
    // Only active objects in the scene are listed, and prefabs stay out of the scene. Copies carry
    // the (Clone) suffix, so they are counted apart from their prefab names.
    foreach (var name in Engine.Scene.Where(o => o.activeInHierarchy).GroupBy(o => o.name).OrderBy(g => g.Key))
        Console.WriteLine($"   {name.Count()} x {name.Key}");
}

static void Menu()
{
    // Exp.level is static, so the first menu shows 0 and the second shows the level reached in the
    // game.
    Console.WriteLine($"== Menu scene, level {Exp.level} ==");
    Engine.LoadEmptyScene();
    Animator blow = Thing("BLOOW").AddComponent<Animator>(), play = Thing("Play button").AddComponent<Animator>(),
        skin = Thing("SKIN button").AddComponent<Animator>(), skill = Thing("SKILL button").AddComponent<Animator>();
    GameObject skillMenu = Thing("Skill menu"), skinMenu = Thing("Skin menu"), howTo = Thing("How to"), setting = Thing("Setting"),
        exit = Thing("Exit"), adsBuy = Thing("Ads buy");
    // These start hidden, so the output shows which of them the button presses turn on.
    skillMenu.SetActive(false);
    skinMenu.SetActive(false);
    exit.SetActive(false);
    var skillButton = skill.gameObject.AddComponent<SKILL_UNLOCK_BUTTON>();
    var skinButton = skin.gameObject.AddComponent<SKIN_UNLOCK_BUTTON>();
    // Both button types take the same shared fields by name through dynamic.
    foreach (dynamic button in new MonoBehaviour[] { skillButton, skinButton })
    {
        button.BLOOW = blow;
        button.Play_Button = play;
        button.SKIN_Button = skin;
        button.SKILL_Button = skill;
        button.How_To = howTo;
        button.Setting = setting;
        button.Exit = exit;
        button.ads_buy = adsBuy;
    }
    skillButton.SKILL_MENU = skillMenu;
    skinButton.SKIN_MENU = skinMenu;

    var locks = Thing("SKILL_UPDATE_MANAGER").AddComponent<SKILL_UPDATE_MANAGER>();
    (GameObject, Image, Sprite) Lock(string skillName)
    {
        // Each lock is an image showing a locked sprite, plus a lock button and an unlocked
        // sprite. The sprite names let Shown report which images have been swapped.
        var image = Thing(skillName + " image").AddComponent<Image>();
        image.sprite = new Sprite { name = skillName + " locked" };
        return (Thing(skillName + " lock button"), image, new Sprite { name = skillName + " unlocked" });
    }
    (locks.Button_Particle_OFF, locks.SKILL_Particle_Image, locks.Particle_UNLOKCED) = Lock("Particle");
    (locks.SetOFF_Button_Particle, locks.SKILL_Image_Particle, locks.UNLOKCED_Particle) = (locks.Button_Particle_OFF, locks.SKILL_Particle_Image, locks.Particle_UNLOKCED);
    (locks.Button_Explode_OFF, locks.SKILL_Explode_Image, locks.Explode_UNLOKCED) = Lock("Explode");
    (locks.SetOFF_Button_explode, locks.SKILL_Image_explode, locks.UNLOKCED_explode) = (locks.Button_Explode_OFF, locks.SKILL_Explode_Image, locks.Explode_UNLOKCED);
    (locks.Button_LaserBeamOFF, locks.SKILL_Laser_Image, locks.Laser_UNLOKCED) = Lock("Laser");
    (locks.Button_OneBLOW_OFF, locks.SKILL_ONEBLOW_Image, locks.ONEBLOW_UNLOKCED) = Lock("One blow");

    // This step runs Start for every script, so the static unlock values printed next are read
    // after Start.
    Engine.Step();
    Console.WriteLine($"Saved unlocks loaded: particle {SKILL_UPDATE_MANAGER.particle_int}, explode {SKILL_UPDATE_MANAGER.explode_int}");
    Shown("Started");
    skillButton.Button_Pressed();
    Shown("SKILL button pressed");
    skinButton.Button_Pressed();
    Shown("SKIN button pressed");
    skillButton.False();
    Shown("SKILL button False");
    skillButton.True();
    Shown("SKILL button True");

    // Each report first runs one frame so Update can react to the call. It lists objects by
    // activeSelf, so a hidden parent does not hide its children here, and it reads the invisible
    // trigger on the four animators.
    void Shown(string title)
    {
        Engine.Step();
        Console.WriteLine($"-- {title}; shown: " + string.Join(", ", Engine.Scene.Where(o => o.activeSelf && o.GetComponent<Image>() == null).Select(o => o.name))
            + "; triggered: " + string.Join(", ", new[] { blow, play, skin, skill }.Where(a => a.GetBool("invisible")).Select(a => a.gameObject.name + " invisible"))
            + "; images: " + string.Join(", ", Engine.Scene.Select(o => o.GetComponent<Image>()).Where(i => i != null).Select(i => i.sprite.name)));
    }
}
