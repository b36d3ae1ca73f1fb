/*
 * Drives a boss enemy with the same chase, hold and retreat movement and the same SpeedMin
 * slowdown as the basic enemy. Instead of spawning bullets, it switches on an attached Laser
 * object and sets RotateLaser.spd to zero when its random cooldown runs out. Damage comes from the
 * static fields damage_1 and damage_2, which every boss shares and other code can change. The
 * damage effect is only spawned while those fields hold their starting values. Start and
 * GetDestroy change only the boss spawn counter.
 */
using System.Collections;
using UnityEngine;

public class EnemyBoss : MonoBehaviour
{
    private bool speedEdit = false;

    /// <summary>
    /// Static experience multiplier shared by every EnemyBoss, kept separate from the one in Enemy.
    /// </summary>
    public static int M = 1;

    /// <summary>
    /// Child objects for the laser attack. FixedUpdate only ever switches Laser on, so turning it
    /// off again has to happen elsewhere.
    /// </summary>
    public GameObject Laser;
    public GameObject Laser1;
    public GameObject Laser2;
    private GameObject player;

    public float Speed;

    /// <summary>
    /// Overwritten at runtime from a random draw, so Inspector values for StopDistance and
    /// RetreatDistance do not last.
    /// </summary>
    public float StopDistance;
    public float RetreatDistance;
    public float ShootDistance;

    /// <summary>
    /// Starts at 0, so the laser fires on the first step the player comes within ShootDistance.
    /// </summary>
    float timeShoot;
    public float StartShoot;
    public float MinSS;
    public float MaxSS;

    public GameObject ParticlePrefabsDamage;
    public GameObject ParticlePrefabsDead;

    public float life;

    /// <summary>
    /// Static hit values for most damage tags. Because they are static, changing one affects every
    /// boss at once.
    /// </summary>
    public static float damage_1 = 1;

    /// <summary>
    /// Hit value used only for LaserBeam contacts.
    /// </summary>
    public static float damage_2 = 2;

    CircleCollider2D cl;

    public int scoreEnemy = 75;
    public int ExpEnemy = 45;

    void Start()
    {
        // Counted only in the boss spawner, unlike the regular enemies.
        SpawnObj_BOSS.limitSpawn += 1;
        player = GameObject.FindGameObjectWithTag("Player");
        cl = GetComponent<CircleCollider2D>();

        // The integer Random.Range excludes its upper bound, so this picks 6, 7 or 8.
        StopDistance = Random.Range(6, 9);

    }

    void FixedUpdate()
    {
        // Recomputed every step. For example, StopDistance 8 gives RetreatDistance 7.8, which
        // leaves a 0.2-unit band where the boss stays put.
        if (StopDistance == 9)
        {
            RetreatDistance = StopDistance - 1.2f;
        }
        if (StopDistance == 8)
        {
            RetreatDistance = StopDistance - 0.2f;
        }
        if (StopDistance == 7)
        {
            RetreatDistance = StopDistance - 0.2f;
        }
        if (StopDistance == 6)
        {
            RetreatDistance = StopDistance - 0.2f;
        }


        // While paused, the boss does not move and its laser timer does not count down.
        if (Pause.isPaused == false)
        {
            SpeedEdit();

            if (player != null)
            {
                Transform target = player.transform;

                // Moves Speed × step toward the player, for example 10 × 0.02 = 0.2 units, without
                // overshooting.
                if (Vector2.Distance(transform.position, target.position) > StopDistance)
                {
                    transform.position = Vector2.MoveTowards(transform.position, target.position, Speed * Time.fixedDeltaTime);
                }
                else if (Vector2.Distance(transform.position, target.position) < StopDistance && Vector2.Distance(transform.position, target.position) > RetreatDistance)
                {
                    transform.position = transform.position;
                }
                else if (Vector2.Distance(transform.position, target.position) < RetreatDistance)
                {
                    // A negative step makes MoveTowards move away from the player.
                    transform.position = Vector2.MoveTowards(transform.position, target.position, -Speed * Time.fixedDeltaTime);
                }

                // The timer only counts down while the player is within ShootDistance.
                if (Vector2.Distance(transform.position, target.position) < ShootDistance)
                {
                    if (timeShoot <= 0)
                    {
                        StartShoot = Random.Range(MinSS, MaxSS);
                        // Resets the shared laser rotation speed to zero and then activates Laser,
                        // once per cooldown. The next shot waits a fresh random time between MinSS
                        // and MaxSS.
                        RotateLaser.spd = 0;
                        Laser.SetActive(true);
                        timeShoot = StartShoot;
                    }
                    else
                    {
                        timeShoot -= Time.fixedDeltaTime;
                    }
                }
            }
        }

    }

    private void OnTriggerEnter2D(Collider2D Subject)
    {
        if (Subject.tag == "SpeedMin")
        {
            speedEdit = true;
        }

        if (Subject.tag == "ParticleShield")
        {
            FindObjectOfType<AudioManager>().Play("Collide_EnemyBOSS");

            // Subtracts the shared damage value. If other code has changed damage_1 from 1, the
            // hit still counts but no damage effect appears.
            life -= damage_1;
            // The collider stays off for 0.2 seconds so that one overlap cannot land repeated
            // hits. BackNormal re-enables it.
            cl.enabled = false;
            StartCoroutine(BackNormal());
            if (damage_1 == 1)
                Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

        if (Subject.tag == "ShieldDoubleSize")
        {
            FindObjectOfType<AudioManager>().Play("Collide_EnemyBOSS");

            life -= damage_1;
            cl.enabled = false;
            StartCoroutine(BackNormal());
            if (damage_1 == 1)
                Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

        if (Subject.tag == "LaserBeam")
        {
            FindObjectOfType<AudioManager>().Play("Collide_EnemyBOSS");

            // LaserBeam uses damage_2, and its effect depends on damage_2 still being 2.
            life -= damage_2;
            cl.enabled = false;
            StartCoroutine(BackNormal());
            if (damage_2 == 2)
                Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

        if (Subject.tag == "BOOST")
        {
            FindObjectOfType<AudioManager>().Play("Collide_EnemyBOSS");

            life -= damage_1;
            cl.enabled = false;
            StartCoroutine(BackNormal());
            if (damage_1 == 1)
                Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

        if (Subject.tag == "ShieldAllWay")
        {
            FindObjectOfType<AudioManager>().Play("Collide_EnemyBOSS");

            life -= damage_1;
            cl.enabled = false;
            StartCoroutine(BackNormal());
            if (damage_1 == 1)
                Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

        if (Subject.tag == "Shield")
        {
            FindObjectOfType<AudioManager>().Play("Collide_EnemyBOSS");

            // A Shield contact also adds one to SpawnSkill.spawned before the normal damage is
            // applied.
            SpawnSkill.spawned += 1;
            life -= damage_1;
            cl.enabled = false;
            StartCoroutine(BackNormal());
            if (damage_1 == 1)
                Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);

            Died();
        }

        // For the boss, OneBlow only adds experience. It neither damages nor destroys it.
        if (Subject.tag == "OneBlow")
        {
            GetExp();
        }

        // Explode deals damage_1 without turning the collider off, so nothing stops repeated
        // Explode contacts from each taking life.
        if (Subject.tag == "Explode")
        {
            life -= damage_1;
            if (damage_1 == 1)
                Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

    }

    private void OnTriggerExit2D(Collider2D Subject)
    {
        if (Subject.tag == "SpeedMin")
        {
            speedEdit = false;
        }
    }


    /// <summary>
    /// In a SpeedMin zone, speed falls by 15 per second down to 2, which is about 27 steps from 10
    /// at a 0.02 s step. Outside the zone it resets to 10 every step.
    /// </summary>
    void SpeedEdit()
    {
        if (speedEdit == true)
        {
            Speed -= 15 * Time.fixedDeltaTime;

            if (Speed == 2 || Speed <= 2)
            {
                Speed = 2;
            }
        }
        if (speedEdit == false)
        {
            Speed = 10;
        }
    }

    /// <summary>
    /// Pays score and experience and destroys the boss once life is zero or below, which also
    /// covers a hit that overshoots zero.
    /// </summary>
    void Died()
    {
        if (life == 0 || life <= 0)
        {
            GetScore();
            GetExp();
            GetDestroy();
        }
    }

    /// <summary>
    /// After 0.2 seconds, restores speed and the collider and draws a new stop distance.
    /// </summary>
    IEnumerator BackNormal()
    {
        yield return new WaitForSeconds(0.2f);
        Speed = 10;
        StopDistance = Random.Range(6, 9);
        cl.enabled = true;
    }

    void GetScore()
    {
        GettingScore.score += scoreEnemy;
    }

    void GetExp()
    {
        Exp.exp += ExpEnemy * M;
    }

    /// <summary>
    /// Lowers only the boss spawn counter raised in Start, then leaves a death effect and removes
    /// the boss.
    /// </summary>
    void GetDestroy()
    {
        FindObjectOfType<AudioManager>().Play("Destroy_EnemyBOSS");

        SpawnObj_BOSS.limitSpawn -= 1;
        Instantiate(ParticlePrefabsDead, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

}
