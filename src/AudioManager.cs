using UnityEngine;

/// <summary>
/// Plays the clip of the given name through the AudioSource on this object.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioClip[] clips;

    public void Play(string name)
    {
        foreach (AudioClip clip in clips)
        {
            if (clip.name == name)
            {
                GetComponent<AudioSource>().PlayOneShot(clip);
            }
        }
    }
}
