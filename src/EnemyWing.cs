/*
 * Controls one ranged enemy of the wing kind. It keeps a stand-off band from the player, shoots on
 * a randomized cooldown while the player is in range, and takes damage from player skill triggers.
 * Start raises the SpawnObjWing01 and SpawnEnemyRandom counters, and GetDestroy lowers the same
 * two; every removal route here passes through GetDestroy. After any damage the collider is off
 * for 0.2 s, until BackNormal restores it, resets speed and rerolls the stand-off distance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyWing : MonoBehaviour
{

    /// <summary>
    /// True between entering and leaving a SpeedMin trigger; SpeedEdit uses it each unpaused step.
    /// </summary>
    private bool speedEdit;
    private GameObject player;
    public float Speed;
    public float StopDistance;
    public float RetreatDistance;
    public float ShootDistance;
    
    /// <summary>
    /// Remaining cooldown in seconds. It begins at 0, so a shot fires the first step the player
    /// comes within ShootDistance.
    /// </summary>
    private float timeShoot;
    public float MinSS;
    public float MaxSS;
    public float StartShoot;
    public GameObject PrefabsBullet;

    public GameObject ParticlePrefabsDamage;
    public GameObject ParticlePrefabsDead;

    public float life;

    private CircleCollider2D cl;

    /// <summary>
    /// Static EXP multiplier shared by all EnemyWing instances.
    /// </summary>
    public static int M = 1;

    public int scoreEnemyC4 = 180;
    public int ExpEnemyC4 = 115;

    // Start is called before the first frame update
    void Start()
    {
        SpawnObjWing01.limitSpawn = SpawnObjWing01.limitSpawn + 1;
        SpawnEnemyRandom.limitSpawn = SpawnEnemyRandom.limitSpawn + 1;

        player = GameObject.FindGameObjectWithTag("Player");

        cl = GetComponent<CircleCollider2D>();

        // Random.Range with int arguments never returns the upper bound, so the result is 6, 7 or
        // 8.
        StopDistance = Random.Range(6, 9);
    }

    void FixedUpdate()
    {
        // Derives the retreat radius from the stand-off distance: 8 gives 7.8, 7 gives 6.8 and 6
        // gives 5.8, always 0.2 inside it. It runs even while the game is paused.
        if (StopDistance == 9)
        {
            RetreatDistance = 7.8f;
        }
        if (StopDistance == 8)
        {
            RetreatDistance = 7.8f;
        }
        if (StopDistance == 7)
        {
            RetreatDistance = 6.8f;
        }
        if (StopDistance == 6)
        {
            RetreatDistance = 5.8f;
        }

        if (Pause.isPaused == false)
        {
            // Adjusts speed for the slow zone before this step's movement uses it.
            SpeedEdit();
            // A missing or destroyed player leaves the enemy idle: no movement and no shooting.
            if (player != null)
            {
                Transform target = player.transform;

                // Enemy Move to player when less distance
                if (Vector2.Distance(transform.position, target.position) > StopDistance)
                {
                    transform.position = Vector2.MoveTowards(transform.position, target.position, Speed * Time.fixedDeltaTime);
                }
                // Enemy No move when more distance
                else if (Vector2.Distance(transform.position, target.position) < StopDistance && Vector2.Distance(transform.position, target.position) > RetreatDistance)
                {
                    transform.position = transform.position;
                }
                // Enemy retreat for more distance
                else if (Vector2.Distance(transform.position, target.position) < RetreatDistance)
                {
                    // MoveTowards with a negative step moves away from the player. A distance
                    // exactly equal to either threshold matches no branch, so the enemy does not
                    // move.
                    transform.position = Vector2.MoveTowards(transform.position, target.position, -Speed * Time.fixedDeltaTime);
                }

                // shoot bullet
                if (Vector2.Distance(transform.position, target.position) < ShootDistance)
                {
                    // The timer only runs down while the player is within ShootDistance. Each shot
                    // rolls the next interval as a float between MinSS and MaxSS, e.g. 1.7 s for a
                    // 1 to 3 range.
                    if (timeShoot <= 0)
                    {
                        StartShoot = Random.Range(MinSS, MaxSS);
                        Instantiate(PrefabsBullet, transform.position, Quaternion.identity);
                        FindObjectOfType<AudioManager>().Play("Coloumb");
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

    /// <summary>
    /// A single contact is counted once: damage tags switch the collider off until BackNormal.
    /// LaserBeam removes 2 life and the other damage tags 1. OneBlow and Explode remove the enemy
    /// outright; Explode grants score but no EXP.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D Subject)
    {
        // Setting Speed Slow
        if (Subject.tag == "SpeedMin")
        {
            speedEdit = true;
        }

        // Setting Prefabs of Shield give Hit for a Enemy
        if (Subject.tag == "ParticleShield")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");
            life = life - 1;

            cl.enabled = false;
            StartCoroutine(BackNormal());
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

        // Setting Shield double size give Hit for a Enemy
        if (Subject.tag == "ShieldDoubleSize")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");
            life = life - 1;

            cl.enabled = false;
            StartCoroutine(BackNormal());
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

        // when Lazer hit a Enemy
        if (Subject.tag == "LaserBeam")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");
            life = life - 2;

            cl.enabled = false;
            StartCoroutine(BackNormal());
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

        // when BOOST hit a Enemy
        if (Subject.tag == "BOOST")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");
            life = life - 1;

            cl.enabled = false;
            StartCoroutine(BackNormal());
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

        // Setting Prefabs of ShieldAllWay give Hit for a Enemy
        if (Subject.tag == "ShieldAllWay")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");
            life = life - 1;

            cl.enabled = false;
            StartCoroutine(BackNormal());
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

        // when Shield hit a Enemy
        if (Subject.tag == "Shield")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");
            // A Shield hit also raises the shared SpawnSkill.spawned counter.
            SpawnSkill.spawned++;
            life = life - 1;

            cl.enabled = false;
            StartCoroutine(BackNormal());
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }

        // when BOOM to Enemy
        if (Subject.tag == "OneBlow")
        {
            GetExp();
            GetScore();
            GetDestroy();
        }

        // when explode to Enemy
        if (Subject.tag == "Explode")
        {
            GetScore();
            GetDestroy();
        }

    }

    private void OnTriggerExit2D(Collider2D Subject)
    {
        // when not collison with Slow
        if (Subject.tag == "SpeedMin")
        {
            speedEdit = false;
        }
    }

    // Skill Slowdown when in the circle
    private void SpeedEdit()
    {
        if (speedEdit == true)
        {
            // Speed falls by 15 per second of physics time, clamped at 2; from 10 at a 0.02 s step
            // it loses 0.3 a step and hits 2 on the 27th. Leaving the zone restores 10 on the next
            // step.
            Speed = Speed - 15 * Time.fixedDeltaTime;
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

    // when life Empty
    private void Died()
    {
        // The test is at or below zero, so overshoot from a 2-point LaserBeam hit still kills.
        if (life == 0 || life <= 0)
        {
            GetScore();
            GetExp();
            GetDestroy();
        }
    }

    // setting Enemy back to normal once again
    IEnumerator BackNormal()
    {
        // Uses scaled time. If the enemy is still slowed, resetting Speed to 10 makes SpeedEdit
        // begin lowering it again from there.
        yield return new WaitForSeconds(0.2f);
        Speed = 10;
        StopDistance = Random.Range(6, 9);

        cl.enabled = true;
    }

    // Getting score
    private void GetScore()
    {
        GettingScore.score = GettingScore.score + scoreEnemyC4;
    }

    // Getting EXP
    private void GetExp()
    {
        // The defaults give 115 times M; with M at 3 that is 345.
        Exp.exp = Exp.exp + (ExpEnemyC4 * M);
    }

    // Getting Destroy
    private void GetDestroy()
    {
        FindObjectOfType<AudioManager>().Play("Destroy_EnemyElit");
        // Balances the two increments from Start so the spawners see one fewer live enemy.
        SpawnObjWing01.limitSpawn = SpawnObjWing01.limitSpawn - 1;
        SpawnEnemyRandom.limitSpawn = SpawnEnemyRandom.limitSpawn - 1;
        Instantiate(ParticlePrefabsDead, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
