using UnityEngine;

/// <summary>
/// Live-enemy count that the enemies raise in Start and lower when they are removed.
/// </summary>
public class SpawnEnemyRandom : MonoBehaviour
{
    public static int limitSpawn = 0;
}
