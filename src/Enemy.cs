/*
 * Drives a basic enemy in a 2D Unity scene. Each physics step it keeps a random distance from the
 * object tagged Player, backs away when too close, and fires a bullet prefab on a random cooldown
 * while in range. Trigger contacts with player skill objects lower life, switch the collider off
 * for 0.2 seconds through BackNormal, and call Died. Once life reaches zero, Died adds score and
 * experience to shared static totals and destroys the enemy. Start raises the shared spawn
 * counters and GetDestroy lowers them, so they match the number of live enemies only if each one
 * leaves through GetDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// True while the enemy is inside a trigger tagged SpeedMin. OnTriggerEnter2D sets it,
    /// OnTriggerExit2D clears it, and SpeedEdit reads it every physics step.
    /// </summary>
    private bool speedEdit = false;

    /// <summary>
    /// Static experience multiplier shared by every Enemy instance, so changing it affects all of
    /// them at once.
    /// </summary>
    public static int M = 1;

    private GameObject player;

    public float Speed;

    /// <summary>
    /// StopDistance is where the enemy stops approaching, and RetreatDistance is where it starts
    /// backing away. Both are overwritten at runtime, so values set in the Inspector do not last.
    /// </summary>
    public float StopDistance;
    public float RetreatDistance;
    public float ShootDistance;

    /// <summary>
    /// Bounds for the random delay between shots, drawn again after each shot.
    /// </summary>
    public float MinSS;
    public float MaxSS;

    /// <summary>
    /// Countdown to the next shot. It starts at 0, so the first shot fires on the first step the
    /// player is in range.
    /// </summary>
    float timeShoot;
    public float StartShoot;

    public GameObject PrefabsBullet;
    public GameObject ParticlePrefabsDamage;
    public GameObject ParticlePrefabsDead;

    public float life; 

    CircleCollider2D cl;

    public int scoreEnemy = 75;
    public int ExpEnemy = 45;

    void Start()
    {
        // Both spawner counters count this enemy. GetDestroy is the only place that lowers them
        // again.
        SpawnObjEnemy.limitSpawn += 1;
        SpawnEnemyRandom.limitSpawn += 1;
        player = GameObject.FindGameObjectWithTag("Player"); 
        cl = GetComponent<CircleCollider2D>();

        // The integer overload of Random.Range excludes its upper bound, so this picks 6, 7 or 8
        // whole units.
        StopDistance = Random.Range(6, 9);

    }

    void FixedUpdate()
    {
        // Recomputes RetreatDistance from StopDistance every step. For example, StopDistance 7
        // gives RetreatDistance 6.8, which leaves a 0.2-unit band where the enemy holds still.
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


        // While paused, the enemy does not move, its speed does not change and its shot timer does
        // not count down.
        if (Pause.isPaused == false)
        {
            SpeedEdit();

            if (player != null)
            {
                Transform target = player.transform;

                // Approaches by Speed times the physics step, for example 10 × 0.02 = 0.2 units
                // per step. MoveTowards never overshoots the target.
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
                    // A negative maximum step makes MoveTowards move away from the target, so the
                    // enemy retreats at full speed.
                    transform.position = Vector2.MoveTowards(transform.position, target.position, -Speed * Time.fixedDeltaTime);
                }

                // The cooldown only counts down while the player is within ShootDistance, so time
                // spent out of range does not shorten the wait.
                if (Vector2.Distance(transform.position, target.position) < ShootDistance)
                {
                    if (timeShoot <= 0)
                    {
                        StartShoot = Random.Range(MinSS, MaxSS);
                        Instantiate(PrefabsBullet, transform.position, Quaternion.identity);
                        FindObjectOfType<AudioManager>().Play("Enemy_Laser");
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
            // Turning the collider off for 0.2 seconds stops a single overlap from hitting the
            // enemy again on later trigger entries. BackNormal turns it back on.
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

        // On top of the normal one-point hit, a Shield contact adds one to the shared
        // SpawnSkill.spawned count.
        if (Subject.tag == "Shield")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");

            SpawnSkill.spawned += 1;
            life -= 1;
            cl.enabled = false;
            StartCoroutine(BackNormal());
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);

            Died();
        }

        // Kills the enemy outright whatever its life, and pays both experience and score.
        if (Subject.tag == "OneBlow")
        {
            GetExp();
            GetScore();
            GetDestroy();
        }

        // Also kills outright, but pays score only and no experience.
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
    /// Inside a SpeedMin zone, speed drops by 15 units per second down to a floor of 2. At a 0.02 s
    /// step that is 0.3 per step, so it falls from 10 to 2 in about 27 steps. Outside the zone,
    /// speed is forced back to 10 every step.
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
    /// Uses less-than-or-equal so that a 2-point LaserBeam hit taking life below zero still kills
    /// the enemy.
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
    /// After 0.2 seconds, restores the collider and speed and draws a new stop distance, so the
    /// enemy settles at a different range after each hit.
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
    /// Lowers both spawn counters raised in Start and leaves a death effect at the enemy's position
    /// before removing it.
    /// </summary>
    void GetDestroy()
    {
        FindObjectOfType<AudioManager>().Play("Destroy_Enemy");

        SpawnObjEnemy.limitSpawn -= 1;
        SpawnEnemyRandom.limitSpawn -= 1;

        Instantiate(ParticlePrefabsDead, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

}
