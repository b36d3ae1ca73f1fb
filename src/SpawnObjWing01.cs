/*
 * Spawns the prefab on a pausable timer. Timer gains game time only while unpaused, countTime is
 * set and the shared static limitSpawn is at most 3. When Timer reaches TimeSpawn, one copy is
 * placed per spawn point, each at a randomly drawn point, so points can repeat.
 */
using UnityEngine;

public class SpawnObjWing01 : MonoBehaviour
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
					Spawned();
				}
			}
			// The next tick is set from Timer, not Time.time, so paused time is not counted; for
			// example, Timer 2.0 gives a next tick at 3.0. A tick reached while paused is skipped.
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
