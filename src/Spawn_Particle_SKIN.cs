/*
 * Spawns the prefab on a pausable timer with a random gap. Timer gains game time only while
 * unpaused, countTime is set and the shared static limitSpawn is at most 3. At each tick, one copy
 * is placed per spawn point at random points, and the next gap is redrawn.
 */
using UnityEngine;

public class Spawn_Particle_SKIN : MonoBehaviour
{
	public Transform[] SpawnPoints;
	public GameObject Prefabs;
	public static int limitSpawn = 0;
	public float Timer;
	float TimeSpawn = 2f;
	public float min;
	public float max;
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
			if (limitSpawn == 0 || limitSpawn <= 3)
			{
				if (countTime)
				{
					Timer += Time.deltaTime;
				}
			}
		}

		if (Timer >= TimeSpawn)
		{
			if (!Pause.isPaused)
			{
				if (limitSpawn == 0 || limitSpawn <= 3)
				{
					// Float Random.Range includes both ends; for example, min 3 and max 5 gives
					// any gap from 3 to 5 seconds. It is drawn before TimeSpawn is set, so it
					// governs the next gap.
					TimeBettwenSpawn = Random.Range(min, max);
					Spawned();
				}
			}
			// Set even when paused, so a tick that falls in a pause is skipped and the previous
			// gap is reused.
			TimeSpawn = Timer + TimeBettwenSpawn;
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
