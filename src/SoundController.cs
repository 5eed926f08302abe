using UnityEngine;

/// <summary>
/// Plays the duel's sound effects
/// </summary>
public class SoundController : MonoBehaviour
{
    /// <summary>
    /// Plays the clip through the AudioSource on this object.
    /// </summary>
    public void PlaySound(AudioClip clip)
    {
        GetComponent<AudioSource>().PlayOneShot(clip);
    }
}
