// Stand-in for the Unity engine: AudioSource. A clip "plays" for its length of player-loop time (on for ever
// when looping); volume, pitch and looping are kept. Nothing is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Playback is a start position (baseTime) plus unscaled time elapsed since baseClock times
    /// pitch; play-on-awake is settled lazily on the first read of time, dated back to creation,
    /// and no sound is made.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_PlayOnAwake = true;
        [NonSerialized] private readonly float createdAt = Time.unscaledTime;
        [NonSerialized] private readonly List<float> oneShotEnds = new List<float>();
        [NonSerialized] private bool touched;
        [NonSerialized] private bool playing;
        [NonSerialized] private float baseTime;
        [NonSerialized] private float baseClock;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set
            {
                float now = time;
                m_Pitch = value;
                time = now;
            }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        private float ClipLength
        {
            get { return m_Clip != null ? m_Clip.length : 0f; }
        }

        private void CheckPlayOnAwake()
        {
            if (touched) return;
            touched = true;
            if (m_PlayOnAwake && m_Clip != null && isActiveAndEnabled)
            {
                playing = true;
                baseTime = 0f;
                baseClock = createdAt;
            }
        }

        /// <summary>Seconds played from the start of the clip (wrapping round when looping).</summary>
        public float time
        {
            get
            {
                CheckPlayOnAwake();
                float t = baseTime;
                // The pitch's magnitude is used, so a negative pitch still moves the position
                // forward, where Unity plays the clip backwards.
                if (playing) t += Mathf.Max(0f, Time.unscaledTime - baseClock) * Mathf.Abs(m_Pitch);
                float len = ClipLength;
                if (len <= 0f) return 0f;
                return m_Loop ? t % len : Mathf.Min(t, len);
            }
            set
            {
                touched = true;
                baseTime = Mathf.Max(0f, value);
                baseClock = Time.unscaledTime;
            }
        }

        public void Play()
        {
            touched = true;
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = true;
            baseTime = 0f;
            baseClock = Time.unscaledTime;
        }

        public void Stop()
        {
            touched = true;
            playing = false;
            baseTime = 0f;
            oneShotEnds.Clear();
        }
    }
}
