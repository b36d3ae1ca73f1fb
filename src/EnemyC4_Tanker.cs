/*
 * Drives one ranged enemy that keeps a band of distance from the object tagged "Player": it
 * approaches when far, holds between its retreat and stop distances, and backs away when too
 * close, firing bullets on a randomized cooldown inside ShootDistance. Trigger hits from player
 * attack tags subtract life and briefly disable the collider. Reaching zero life, or touching
 * "OneBlow" or "Explode", awards points and removes the enemy. Start increments two spawner
 * counters and GetDestroy decrements them, so the counts stay matched only when removal goes
 * through GetDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyC4_Tanker : MonoBehaviour
{
    /// <summary>
    /// Set while the enemy is inside a "SpeedMin" trigger and cleared on exit; SpeedEdit reads it
    /// every physics step.
    /// </summary>
    private bool speedEdit;
    GameObject player;
    public float Speed;
    public float StopDistance;
    public float RetreatDistance;
    public float ShootDistance;
    /// <summary>
    /// Shot countdown in seconds, starting at 0, so the first shot fires on the first step inside
    /// ShootDistance.
    /// </summary>
    private float timeShoot;
    public float MinSS;
    public float MaxSS;
    public GameObject PrefabsBullet;
    public GameObject ParticlePrefabsDamage;
    public GameObject ParticlePrefabsDead;
    public float life;
    public float StartShoot;
    /// <summary>
    /// Static, so one value shared by every instance; GetExp multiplies ExpEnemyC4 by it.
    /// </summary>
    public static int M = 1;
    public int scoreEnemyC4 = 180;
    public int ExpEnemyC4 = 115;
    CircleCollider2D cl;

    void Start() 
    {
        SpawnObjEnemyC4_Tanker.limitSpawn++;
        SpawnEnemyRandom.limitSpawn++;
        player = GameObject.FindGameObjectWithTag("Player");
        cl = GetComponent<CircleCollider2D>();
        // The int overload excludes the maximum, so StopDistance is 6, 7 or 8.
        StopDistance = Random.Range(6, 9);
    }

    void FixedUpdate()
    {
        // RetreatDistance follows StopDistance on every step: 8 gives 7.8, 7 gives 6.8, 6 gives
        // 5.8, leaving a 0.2-unit band where the enemy holds still.
        if(StopDistance == 9)
        {
            RetreatDistance = 7.8f;
        }
        if(StopDistance == 8)
        {
            RetreatDistance = 7.8f;
        }
        if(StopDistance == 7)
        {
            RetreatDistance = 6.8f;
        }
        if(StopDistance == 6)
        {
            RetreatDistance = 5.8f;
        }
        if(!Pause.isPaused)
        {
            //Speed
            SpeedEdit();

            if(player != null)
            {
                var target = player.transform;

                //move to player 
                if (Vector2.Distance(transform.position, target.position) > StopDistance)
                {
                    // Step length is Speed times the physics step, e.g. 10 × 0.02 s = 0.2 units
                    // per step.
                    transform.position = Vector2.MoveTowards(transform.position, target.position, Speed * Time.fixedDeltaTime);
                }
                else if (Vector2.Distance(transform.position, target.position) < StopDistance && Vector2.Distance(transform.position, target.position) > RetreatDistance)
                {
                    // A distance exactly equal to StopDistance or RetreatDistance matches no
                    // branch, so the enemy does not move then either.
                    transform.position = this.transform.position;
                }
                else if (Vector2.Distance(transform.position, target.position) < RetreatDistance)
                {
                    // A negative max distance makes MoveTowards step away from the target.
                    transform.position = Vector2.MoveTowards(transform.position, target.position, -Speed * Time.fixedDeltaTime);
                }

                //Shooting
                if(Vector2.Distance(transform.position, target.position) < ShootDistance)
                {
                    if(timeShoot <= 0)
                    {
                        // The float overload picks a new interval between MinSS and MaxSS for each
                        // shot.
                        StartShoot = Random.Range(MinSS, MaxSS);
                        Instantiate(PrefabsBullet, transform.position, Quaternion.identity);
                        FindObjectOfType<AudioManager>().Play("EnemyC4Tanker_Bullet");
                        timeShoot = StartShoot;
                    }
                    else
                    {
                        // The countdown only runs while the player is in range, so it pauses when
                        // the player leaves.
                        timeShoot -= Time.fixedDeltaTime;
                    }
                }
            }
            
        }
    }

    void OnTriggerEnter2D(Collider2D Subject)
    {
        //Change Speed if player crash at enemy
        if(Subject.tag == "SpeedMin")
        {
            speedEdit = true;
        }
        // Each damaging tag disables the collider until BackNormal re-enables it 0.2 s later, so
        // one contact cannot subtract life on several triggers in a row.
        if(Subject.tag == "ParticleShield")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");
            life -= 1;
            cl.enabled = false;
            StartCoroutine(BackNormal());

            //Call Particle NoDmg
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }
        if(Subject.tag == "ShieldDoubleSize")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");
            life -= 1;
            cl.enabled = false;
            StartCoroutine(BackNormal());

            //Call Particle NoDmg
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }
        if(Subject.tag == "LaserBeam")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");
            life -= 2;
            cl.enabled = false;
            StartCoroutine(BackNormal());

            //Call Particle NoDmg
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }
        if(Subject.tag == "BOOST")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");
            life -= 1;
            cl.enabled = false;
            StartCoroutine(BackNormal());

            //Call Particle NoDmg
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }
        if(Subject.tag == "ShieldAllWay")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");
            life -= 1;
            cl.enabled = false;
            StartCoroutine(BackNormal());

            //Call Particle NoDmg
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }
        if(Subject.tag == "Shield")
        {
            FindObjectOfType<AudioManager>().Play("Collide_Enemy");
            // Only the "Shield" tag also bumps this static skill counter.
            SpawnSkill.spawned++;
            life -= 1;
            cl.enabled = false;
            StartCoroutine(BackNormal());

            //Call Particle NoDmg
            Instantiate(ParticlePrefabsDamage, transform.position, Quaternion.identity);
            Died();
        }
        if(Subject.tag == "OneBlow")
        {
            GetExp();
            GetScore();
            GetDestroy();
        }
        if(Subject.tag == "Explode")
        {
            // "Explode" awards score but no experience, unlike "OneBlow".
            GetScore();
            GetDestroy();
        }
        
    }

    void OnTriggerExit2D(Collider2D Subject)
    {
        if(Subject.tag == "SpeedMin")
        {
            speedEdit = false;
        }
    }

    private void SpeedEdit()
    {
        if(speedEdit)
        {
            // Slows by 15 units per second while in the zone, floored at 2: with a 0.02 s step, 10
            // becomes 9.7, then 9.4.
            Speed -= 15 * Time.fixedDeltaTime;
            if(Speed == 2 || Speed <= 2)
            {
                Speed = 2;
            }
        }
        if(speedEdit == false)
        {
            // Outside the zone Speed is forced back to 10 on every step, overriding any inspector
            // value.
            Speed = 10;
        }
    }

    private void Died()
    {
        // The <= check also catches overkill, e.g. a LaserBeam hit at life 1 leaves -1.
        if(life == 0 || life <= 0)
        {
            GetScore();
            GetExp();
            GetDestroy();
        }
    }

    IEnumerator BackNormal()
    {
        yield return new WaitForSeconds(0.2f);
        Speed = 10;
        // Rerolls the stop distance after each hit, so the retreat band can change mid-fight.
        StopDistance = Random.Range(6, 9);
        cl.enabled = true;
    }

    void GetScore()
    {    
        GettingScore.score += scoreEnemyC4;
    }
    void GetExp()
    {
        Exp.exp += ExpEnemyC4 * M;
    }
    void GetDestroy()
    {
        FindObjectOfType<AudioManager>().Play("Destroy_EnemyElit");
        SpawnObjEnemyC4_Tanker.limitSpawn--;
        SpawnEnemyRandom.limitSpawn--;
        Instantiate(ParticlePrefabsDead, transform.position, Quaternion.identity);
        // Destroying the GameObject also stops any running BackNormal coroutine on it.
        Destroy(this.gameObject);
    }
}
