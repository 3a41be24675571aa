using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenvoRix
{
    /// <summary>
    /// Plays the sounds of its <see cref="SoundList"/>s (its children) by name and hands out an
    /// id for each sound started, with which the sound is stopped, faded out or asked about.
    /// Ids start at 1; -1 means no sound was started.
    /// </summary>
    public class SoundPlayer : MonoBehaviour
    {
        /// <summary>
        /// Raised with the sound's id when a sound ends by itself or is stopped.
        /// </summary>
        public event Action<int> OnSoundComplete;

        /// <summary>
        /// Volume of every sound of this player.
        /// </summary>
        [SerializeField] private float volume = 1.0f;

        SoundList[] soundLists = new SoundList[0];
        readonly List<SoundWrapper> playing = new List<SoundWrapper>();
        int nextId = 1;
        bool initialized;

        /// <summary>
        /// Finds the player's sound lists and readies those not yet ready.
        /// </summary>
        public virtual void Initialize()
        {
            soundLists = GetComponentsInChildren<SoundList>(true);
            foreach (SoundList list in soundLists)
            {
                if (!list.IsInitialized) list.Initialize(list.poolSize);
            }
            initialized = true;
        }

        #region Play
        /// <summary>
        /// Plays the sound with this name where the player is; returns its id, or -1.
        /// </summary>
        public int Play(string soundName)
        {
            return Play(soundName, (Transform)null);
        }

        /// <summary>
        /// Plays the sound with this name at a transform and follows it; returns its id, or -1.
        /// </summary>
        public int Play(string soundName, Transform follow)
        {
            if (string.IsNullOrEmpty(soundName)) return -1;
            if (!initialized) Initialize();

            SoundList list;
            SoundInfo info = FindSound(soundName, out list);
            if (info == null)
            {
                Debug.LogWarning("SoundPlayer: no sound named " + soundName);
                return -1;
            }

            SoundWrapper sound = new SoundWrapper();
            sound.name = soundName;
            sound.list = list;
            sound.source = list.TakeSource();
            sound.follow = follow;
            sound.volume = info.volume;
            sound.source.clip = info.clip;
            sound.source.loop = info.loop;
            sound.source.pitch = info.pitch;
            sound.source.transform.position = follow != null ? follow.position : transform.position;
            BeginSound(sound);
            return sound.id;
        }

        void BeginSound(SoundWrapper sound)
        {
            sound.id = nextId++;
            sound.player = this;
            sound.playTime = 0.0f;
            sound.source.volume = sound.volume * volume;
            sound.source.time = 0.0f;
            sound.source.Play();
            playing.Add(sound);
        }
        #endregion

        #region Stop
        /// <summary>
        /// Stops the sound with this id at once.
        /// </summary>
        public void Stop(int id)
        {
            Stop(id, 0.0f);
        }

        /// <summary>
        /// Stops the sound with this id, fading it out over <paramref name="fadeOut"/> seconds;
        /// 0 or less stops it at once.
        /// </summary>
        public void Stop(int id, float fadeOut)
        {
            SoundWrapper sound = Find(id);
            if (sound != null) StopSound(sound, fadeOut);
        }

        /// <summary>
        /// Stops every sound with this name at once.
        /// </summary>
        public void Stop(string soundName)
        {
            Stop(soundName, 0.0f);
        }

        /// <summary>
        /// Stops every sound with this name, fading out over <paramref name="fadeOut"/> seconds;
        /// 0 or less stops them at once.
        /// </summary>
        public void Stop(string soundName, float fadeOut)
        {
            foreach (SoundWrapper sound in playing.ToArray())
            {
                if (sound.name == soundName) StopSound(sound, fadeOut);
            }
        }

        /// <summary>
        /// Stops every sound of the player at once.
        /// </summary>
        public void StopAll()
        {
            foreach (SoundWrapper sound in playing.ToArray()) StopSound(sound, 0.0f);
        }

        void StopSound(SoundWrapper sound, float fadeOut)
        {
            if (fadeOut > 0.0f && !sound.paused)
            {
                // A fade already running is not restarted.
                if (sound.fadeDuration <= 0.0f)
                {
                    sound.fadeDuration = fadeOut;
                    sound.fadeElapsed = 0.0f;
                }
                return;
            }
            Complete(sound);
        }

        /// <summary>
        /// Ends a sound: its source stops and goes back to the pool, and the end is announced.
        /// </summary>
        void Complete(SoundWrapper sound)
        {
            if (!playing.Remove(sound)) return;
            if (sound.source != null)
            {
                sound.source.Stop();
                if (sound.list != null) sound.list.ReleaseSource(sound.source);
            }
            if (OnSoundComplete != null) OnSoundComplete(sound.id);
        }
        #endregion

        #region Queries
        /// <summary>
        /// True while the sound with this id plays (paused counts as not playing).
        /// </summary>
        public bool IsSoundPlaying(int id)
        {
            SoundWrapper sound = Find(id);
            return sound != null && !sound.paused;
        }

        /// <summary>
        /// True while a sound with this name plays.
        /// </summary>
        public bool IsSoundPlaying(string soundName)
        {
            foreach (SoundWrapper sound in playing)
            {
                if (sound.name == soundName && !sound.paused) return true;
            }
            return false;
        }

        /// <summary>
        /// How far the sound is through its clip, from 0 to 1; 0 for an unknown id.
        /// </summary>
        public float GetNormalizedTime(int id)
        {
            SoundWrapper sound = Find(id);
            if (sound == null || sound.Length <= 0.0f) return 0.0f;
            return Mathf.Clamp01(sound.playTime / sound.Length);
        }

        /// <summary>
        /// Moves the sound to a point of its clip, from 0 (start) to 1 (end).
        /// </summary>
        public void SetNormalizedTime(int id, float normalizedTime)
        {
            SoundWrapper sound = Find(id);
            if (sound == null) return;
            sound.playTime = Mathf.Clamp01(normalizedTime) * sound.Length;
            if (sound.source != null) sound.source.time = sound.playTime;
        }

        public void SetPitch(int id, float pitch)
        {
            SoundWrapper sound = Find(id);
            if (sound != null && sound.source != null) sound.source.pitch = pitch;
        }

        /// <summary>
        /// Sets the volume of every sound of this player, playing ones included.
        /// </summary>
        public void SetVolumeForSoundPlayer(float newVolume)
        {
            volume = newVolume;
            foreach (SoundWrapper sound in playing) ApplyVolume(sound);
        }
        #endregion

        /// <summary>
        /// Moves sounds with their transforms, runs the fades, and ends sounds that played
        /// through.
        /// </summary>
        void LateUpdate()
        {
            float deltaTime = Time.deltaTime;
            foreach (SoundWrapper sound in playing.ToArray())
            {
                if (sound.source == null)
                {
                    Complete(sound);
                    continue;
                }
                if (sound.paused) continue;

                if (sound.follow != null) sound.source.transform.position = sound.follow.position;

                float length = sound.Length;
                sound.playTime += deltaTime * Mathf.Abs(sound.source.pitch);
                if (length > 0.0f && sound.playTime >= length)
                {
                    if (!sound.source.loop)
                    {
                        Complete(sound);
                        continue;
                    }
                    sound.playTime %= length;
                }

                if (sound.fadeDuration > 0.0f)
                {
                    sound.fadeElapsed += deltaTime;
                    if (sound.fadeElapsed >= sound.fadeDuration)
                    {
                        Complete(sound);
                        continue;
                    }
                }
                ApplyVolume(sound);
            }
        }

        void OnDestroy()
        {
            StopAll();
        }

        void ApplyVolume(SoundWrapper sound)
        {
            if (sound.source == null) return;
            float fade = sound.fadeDuration > 0.0f ? 1.0f - sound.fadeElapsed / sound.fadeDuration : 1.0f;
            sound.source.volume = sound.volume * volume * Mathf.Clamp01(fade);
        }

        SoundWrapper Find(int id)
        {
            foreach (SoundWrapper sound in playing)
            {
                if (sound.id == id) return sound;
            }
            return null;
        }

        SoundInfo FindSound(string soundName, out SoundList list)
        {
            foreach (SoundList candidate in soundLists)
            {
                if (candidate == null) continue;
                SoundInfo info = candidate.GetSound(soundName);
                if (info != null)
                {
                    list = candidate;
                    return info;
                }
            }
            list = null;
            return null;
        }
    }
}
