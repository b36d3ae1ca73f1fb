/*
 * Places one prefab per spawn point, at random points, every TimeBettwenSpawn seconds of
 * Time.time. That interval is static, so every instance shares it.
 */
using UnityEngine;

public class SpawnObstacle : MonoBehaviour 
{
	public Transform[] SpawnPoints;
	public GameObject Prefabs;
	public static float TimeBettwenSpawn = 8f;
	float TimeSpawn = 2f;
	void Update ()
	{
		if (Time.time >= TimeSpawn)
		{
			if (!Pause.isPaused)
			{
				Spawned();	
			}
			// Rescheduled even when paused, so a tick that falls in a pause is dropped, not
			// deferred.
			TimeSpawn = Time.time + TimeBettwenSpawn;
		}
	}

	void Spawned()
	{
			for (int i = 0; i < SpawnPoints.Length; i++)
				{
					int spawnPointIndex = Random.Range(0,SpawnPoints.Length);
					Transform spawnPoint = SpawnPoints[spawnPointIndex];
					Instantiate(Prefabs,spawnPoint.position,Quaternion.identity);

				}	
	}	


}
