using UnityEngine;
using ZenvoRix;

// In the global namespace: Town/Core's ItemSoundInstance names SoundWrapper without importing
// ZenvoRix.
/// <summary>
/// One sound started by a <see cref="SoundPlayer"/>: its id, name and the audio source that
/// plays it.
/// </summary>
public class SoundWrapper
{
    /// <summary>
    /// The id the player handed out for this sound.
    /// </summary>
    public int id;

    /// <summary>
    /// The sound's name (the clip's name for a sound started from a clip).
    /// </summary>
    public string name;

    /// <summary>
    /// The source that plays the sound.
    /// </summary>
    public AudioSource source;

    /// <summary>
    /// The transform the sound follows, or null.
    /// </summary>
    public Transform follow;

    /// <summary>
    /// Volume of the sound before the player's volume and fading.
    /// </summary>
    public float volume = 1.0f;

    /// <summary>
    /// Seconds played from the start of the clip.
    /// </summary>
    public float playTime;

    /// <summary>
    /// Length of the fade-out in progress, 0 when none.
    /// </summary>
    public float fadeDuration;

    /// <summary>
    /// Seconds of the fade-out gone by.
    /// </summary>
    public float fadeElapsed;

    public bool paused;

    internal SoundPlayer player;
    internal SoundList list;

    /// <summary>
    /// Length of the clip in seconds, 0 when there is no clip.
    /// </summary>
    public float Length
    {
        get { return source != null && source.clip != null ? source.clip.length : 0.0f; }
    }
}
