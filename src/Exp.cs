using UnityEngine;

/// <summary>
/// The player's experience, which the enemies raise; level follows it, one level for every
/// ExpPerLevel points.
/// </summary>
public class Exp : MonoBehaviour
{
    public static int exp;
    public static int level;
    public int ExpPerLevel = 100;

    void Update()
    {
        if (!Pause.isPaused)
        {
            level = exp / ExpPerLevel;
        }
    }
}
