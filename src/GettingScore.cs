using UnityEngine;

/// <summary>
/// The player's score, which the enemies raise by their score when they are removed.
/// </summary>
public class GettingScore : MonoBehaviour
{
    public static int score;
}
