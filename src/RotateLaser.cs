using UnityEngine;

/// <summary>
/// Turning speed of the boss laser; EnemyBoss sets it to 0 when it fires.
/// </summary>
public class RotateLaser : MonoBehaviour
{
    public static float spd;
}
