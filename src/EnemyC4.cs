/*
 * Drives a second enemy type that matches the basic enemy in movement, slowdown, damage handling
 * and death. It uses its own score and experience values, shot sound and spawner counter. Each
 * physics step it keeps a random distance from the Player-tagged object, backs off when too close,
 * and spawns its bullet prefab on a random cooldown while in range. Trigger contacts lower life
 * and briefly disable the collider, and Died or the instant-kill tags pay into the shared score
 * and experience totals before GetDestroy releases the spawn counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyC4 : MonoBehaviour
{
    private bool speedEdit = false;

    /// <summary>
    /// Static experience multiplier shared by every EnemyC4, separate from the other enemy classes.
    /// </summary>
    public static int M = 1;

    private GameObject player;

    public float Speed;

    /// <summary>
    /// Replaced at runtime by the random draw in Start and BackNormal, and by the per-step
    /// calculation of RetreatDistance.
    /// </summary>
    public float StopDistance;
    public float RetreatDistance;
    public float ShootDistance;

    /// <summary>
    /// Shot countdown. It starts at 0, so the first bullet fires as soon as the player is within
    /// ShootDistance.
    /// </summary>
    float timeShoot;
    public float MinSS;
    public float MaxSS;

    public float StartShoot;

    public GameObject PrefabsBullet;
    public GameObject ParticlePrefabsDamage;
    public GameObject ParticlePrefabsDead;

    public float life;

    CircleCollider2D cl;

    /// <summary>
    /// Rewards paid per kill: 180 score and 115 experience by default, before the multiplier M.
    /// </summary>
    public int scoreEnemyC4 = 180;
    public int ExpEnemyC4 = 115;

    void Start()
    {
        // Raises this type's spawner counter and the random spawner counter. Only GetDestroy
        // lowers them again.
        SpawnObjEnemyC4.limitSpawn += 1;
        SpawnEnemyRandom.limitSpawn += 1;
        player = GameObject.FindGameObjectWithTag("Player");
        cl = GetComponent<CircleCollider2D>();

        // The integer Random.Range returns 6, 7 or 8, because the upper bound is excluded.
        StopDistance = Random.Range(6, 9);

    }

    void FixedUpdate()
    {
        // Recomputed every step. For example, StopDistance 6 gives RetreatDistance 5.8, so the
        // enemy holds still only while between 5.8 and 6 units from the player.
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


        // While paused, the enemy does not move, slow down or count down its shot timer.
        if (Pause.isPaused == false)
        {
            SpeedEdit();

            if (player != null)
            {
                Transform target = player.transform;

                if (Vector2.Distance(transform.position, target.position) > StopDistance)
                {
                    // Closes in by Speed × step, for example 0.2 units at speed 10 and a 0.02 s
                    // step.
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

                // Distance is measured after this step's movement, and the countdown only runs
                // while the player is in range.
                if (Vector2.Distance(transform.position, target.position) < ShootDistance)
                {
                    if (timeShoot <= 0)
                    {
                        // The next delay is drawn between MinSS and MaxSS at the moment of firing,
                        // and the bullet spawns at the enemy's own position.
                        StartShoot = Random.Range(MinSS, MaxSS);
                        Instantiate(PrefabsBullet, transform.position, Quaternion.identity);
                        FindObjectOfType<AudioManager>().Play("EnemyC4_Bullet");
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
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");

            life -= 1;
            // Disabling the collider for 0.2 seconds keeps one overlap from counting again.
            // BackNormal turns it back on.
            cl.enabled = false;
            StartCoroutine(BackNormal());
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

        if (Subject.tag == "ShieldDoubleSize")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");

            life -= 1;
            cl.enabled = false;
            StartCoroutine(BackNormal());
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

        if (Subject.tag == "LaserBeam")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");

            // A LaserBeam hit removes 2 life, so life can drop below zero, which Died still treats
            // as a kill.
            life -= 2;
            cl.enabled = false;
            StartCoroutine(BackNormal());
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

        if (Subject.tag == "BOOST")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");

            life -= 1;
            cl.enabled = false;
            StartCoroutine(BackNormal());
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

        if (Subject.tag == "ShieldAllWay")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");

            life -= 1;
            cl.enabled = false;
            StartCoroutine(BackNormal());
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

        if (Subject.tag == "Shield")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");

            // A Shield contact also adds one to SpawnSkill.spawned.
            SpawnSkill.spawned += 1;
            life -= 1;
            cl.enabled = false;
            StartCoroutine(BackNormal());
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);

            Died();
        }

        // Kills instantly whatever the remaining life, paying experience and score.
        if (Subject.tag == "OneBlow")
        {
            GetExp();
            GetScore();
            GetDestroy();
        }

        // Kills instantly and pays score, but no experience.
        if (Subject.tag == "Explode")
        {
            GetScore();
            GetDestroy();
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
    /// In a SpeedMin zone, speed falls by 15 per second down to a floor of 2. Outside the zone it
    /// resets to 10 every step, overriding the Inspector value.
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
    /// Pays the rewards and destroys the enemy once life is zero or below.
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
        GettingScore.score += scoreEnemyC4;
    }

    void GetExp()
    {
        // For example, with M = 2 one kill adds 115 × 2 = 230 experience.
        Exp.exp += ExpEnemyC4 * M;
    }

    /// <summary>
    /// Lowers both counters raised in Start and leaves a death effect before removing the enemy.
    /// </summary>
    void GetDestroy()
    {
        FindObjectOfType<AudioManager>().Play("Destroy_Enemy");

        SpawnObjEnemyC4.limitSpawn -= 1;
        SpawnEnemyRandom.limitSpawn -= 1;

        Instantiate(ParticlePrefabsDead, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

}
