/*
 * Spawns the boss prefab while unpaused and the shared static limitSpawn is 0, with negatives
 * clamped to 0. The first spawn comes when Timer reaches 2 seconds. At each later spawn the gap is
 * redrawn, and while limitSpawn is above 0 the timer is frozen.
 */
using UnityEngine;

public class SpawnObj_BOSS : MonoBehaviour
{
    public Transform[] SpawnPoints;
    public GameObject Prefabs;
    public static int limitSpawn = 0;
    public float Timer;
    float TimeSpawn = 2f;
    public float TimeBettwenSpawn = 1f;
    public bool countTime = true;

    void Update()
    {
        if (limitSpawn == 0 || limitSpawn <= 0)
        {
            limitSpawn = 0;
        }

        if (!Pause.isPaused)
        {
            if (limitSpawn == 0 || limitSpawn <= 0)
            {
                if (countTime)
                {
                    Timer += Time.deltaTime;
                }
            }

            if (Timer >= TimeSpawn)
            {
                if (limitSpawn == 0 || limitSpawn <= 0)
                {
                    // Integer Random.Range excludes the maximum, so the gap is a whole 30 to 39
                    // seconds. It is drawn before TimeSpawn is set below, so it governs the
                    // following gap.
                    TimeBettwenSpawn = Random.Range(30, 40);
                    Spawned();
                }
                // Runs even when no spawn happened, so TimeSpawn always moves past Timer and the
                // tick cannot repeat on the next frame.
                TimeSpawn = Timer + TimeBettwenSpawn;
            }
        }
    }
    void Spawned()
    {
        for (int i = 0; i < SpawnPoints.Length; i++)
        {
            int spawnPointIndex = Random.Range(0, SpawnPoints.Length);
            Transform spawnPoint = SpawnPoints[spawnPointIndex];
            Instantiate(Prefabs, spawnPoint.position, Quaternion.identity);
        }
    }

}
