using UnityEngine;

// In the global namespace: Town/Core's ItemSoundInstance names AttachedSource without importing
// ZenvoRix.
/// <summary>
/// Describes how a sound started from a clip is attached: the transform it follows and
/// whether it loops. <see cref="NextSource"/> gives the description for the next sound
/// started with it.
/// </summary>
public class AttachedSource
{
    /// <summary>
    /// The transform the sound follows while it plays; none keeps it where it started.
    /// </summary>
    public Transform follow;

    /// <summary>
    /// A looping sound plays until it is stopped.
    /// </summary>
    public bool loop;

    public AttachedSource(bool loop)
    {
        this.loop = loop;
    }

    /// <summary>
    /// A copy for the next sound, so later changes to this description do not reach a sound
    /// already playing.
    /// </summary>
    public AttachedSource NextSource
    {
        get
        {
            AttachedSource next = new AttachedSource(loop);
            next.follow = follow;
            return next;
        }
    }
}
