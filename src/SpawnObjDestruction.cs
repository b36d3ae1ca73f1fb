using UnityEngine;

/// <summary>
/// Live-enemy count that the enemies raise in Start and lower when they are removed.
/// </summary>
public class SpawnObjDestruction : MonoBehaviour
{
    public static int limitSpawn = 0;
}
