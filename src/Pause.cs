using UnityEngine;

/// <summary>
/// While isPaused is true every script stands still.
/// </summary>
public class Pause : MonoBehaviour
{
    public static bool isPaused;
}
