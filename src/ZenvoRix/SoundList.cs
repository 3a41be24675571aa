using System.Collections.Generic;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// A set of sounds of a <see cref="SoundPlayer"/> (a child of it) with a pool of audio
    /// sources to play them.
    /// </summary>
    public class SoundList : MonoBehaviour
    {
        /// <summary>
        /// The sounds of the list, found by name.
        /// </summary>
        public SoundInfo[] sounds = new SoundInfo[0];

        /// <summary>
        /// Audio sources made ready at the start; more are added when all are busy.
        /// </summary>
        public int poolSize = 4;

        readonly Dictionary<string, SoundInfo> soundsByName = new Dictionary<string, SoundInfo>();
        readonly List<AudioSource> sources = new List<AudioSource>();
        readonly HashSet<AudioSource> busySources = new HashSet<AudioSource>();

        bool initialized;

        public bool IsInitialized { get { return initialized; } }

        /// <summary>
        /// Indexes the sounds by name and makes at least <paramref name="poolSize"/> sources.
        /// Can be called again after the sounds changed.
        /// </summary>
        public void Initialize(int poolSize)
        {
            this.poolSize = poolSize;
            soundsByName.Clear();
            if (sounds != null)
            {
                foreach (SoundInfo sound in sounds)
                {
                    // The first of two sounds with one name wins.
                    if (sound != null && !soundsByName.ContainsKey(sound.name)) soundsByName.Add(sound.name, sound);
                }
            }
            while (sources.Count < poolSize) sources.Add(CreateSource());
            initialized = true;
        }

        /// <summary>
        /// The sound with this name, or null.
        /// </summary>
        public SoundInfo GetSound(string soundName)
        {
            SoundInfo sound;
            if (soundName != null && soundsByName.TryGetValue(soundName, out sound)) return sound;
            return null;
        }

        /// <summary>
        /// A source no sound is using; a new one when all are busy.
        /// </summary>
        public AudioSource TakeSource()
        {
            AudioSource free = null;
            foreach (AudioSource source in sources)
            {
                if (source != null && !busySources.Contains(source))
                {
                    free = source;
                    break;
                }
            }
            if (free == null)
            {
                free = CreateSource();
                sources.Add(free);
            }
            busySources.Add(free);
            return free;
        }

        /// <summary>
        /// Gives a source back to the pool.
        /// </summary>
        public void ReleaseSource(AudioSource source)
        {
            busySources.Remove(source);
        }

        AudioSource CreateSource()
        {
            GameObject go = new GameObject(name + " Source " + sources.Count);
            go.transform.SetParent(transform, false);
            AudioSource source = go.AddComponent<AudioSource>();
            source.playOnAwake = false;
            return source;
        }
    }
}
