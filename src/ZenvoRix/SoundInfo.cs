using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// A sound the <see cref="SoundPlayer"/> plays by name: the asset's name is the sound's name.
    /// </summary>
    [CreateAssetMenu(menuName = "ZenvoRix/Sound Info")]
    public class SoundInfo : ScriptableObject
    {
        /// <summary>
        /// The clip played.
        /// </summary>
        public AudioClip clip;

        /// <summary>
        /// The clips of this sound, as callers index them (e.g. a clip's length); this sound has
        /// the one <see cref="clip"/>.
        /// </summary>
        public AudioClip[] audioClips
        {
            get { return new AudioClip[] { clip }; }
        }

        [Range(0.0f, 1.0f)]
        public float volume = 1.0f;

        public float pitch = 1.0f;

        /// <summary>
        /// A looping sound plays until it is stopped.
        /// </summary>
        public bool loop;
    }
}
