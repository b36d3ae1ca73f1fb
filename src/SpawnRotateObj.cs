/*
 * Spawns one rotated prefab at a random spawn point after each random wait, looping forever in a
 * coroutine started from Start. Each copy is destroyed Destroytime seconds after it is created.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnRotateObj : MonoBehaviour
{
    public Transform[] SpawnPoints;
    public GameObject Prefabs;
    public float spawnTimeMin;
    public float spawnTimeMax;
    public float RotateX;
    public float RotateY;
    public float RotateZ;
    public float Destroytime;

    void Start()
    {
        StartCoroutine(Spawn());
    }

    IEnumerator Spawn()
    {
        // Built once when the coroutine starts, so later changes to RotateX, RotateY or RotateZ do
        // not affect new copies.
        Vector3 rotation = new Vector3(RotateX, RotateY, RotateZ);
        while (true)
        {
            // Float Random.Range includes both ends; one object per wait, none for a wait that ends
            // while paused.
            yield return new WaitForSeconds(Random.Range(spawnTimeMin, spawnTimeMax));
            if (Pause.isPaused)
                continue;
            // Integer Random.Range excludes the length, so the index stays in range; an empty
            // SpawnPoints array makes the lookup throw.
            int SpawnIndex = Random.Range(0, SpawnPoints.Length);
            Transform SpawnPoint = SpawnPoints[SpawnIndex];
            GameObject Prefab = Instantiate(Prefabs, SpawnPoint.position, Quaternion.Euler(rotation));
            Destroy(Prefab, Destroytime);
        }
    }
}
