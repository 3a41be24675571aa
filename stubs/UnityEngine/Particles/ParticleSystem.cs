// Stand-in for the Unity engine: ParticleSystem with its main module. Keeps the playing state over the
// player loop's time (a system that does not loop ends after its duration); no particle is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Looping = true;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private Color m_StartColor = Color.white;
        [SerializeField] private List<ParticleSystem> m_SubEmitters = new List<ParticleSystem>();
        [NonSerialized] private readonly float createdAt = Time.time;
        [NonSerialized] private bool touched;
        [NonSerialized] private bool playing;
        [NonSerialized] private bool paused;
        [NonSerialized] private float startedAt;

        /// <summary>The main module: a view onto this system's settings, as in the engine.</summary>
        public MainModule main
        {
            get { return new MainModule(this); }
        }

        /// <summary>The sub-emitters module: the systems this one spawns.</summary>
        public SubEmittersModule subEmitters
        {
            get { return new SubEmittersModule(this); }
        }

        /// <summary>
        /// Play-on-awake is applied lazily here, on the first isPlaying read, with active state
        /// judged at that moment but timing counted from creation. Unity starts the system when it
        /// awakes.
        /// </summary>
        private void CheckPlayOnAwake()
        {
            if (touched) return;
            touched = true;
            if (m_PlayOnAwake && gameObject != null && gameObject.activeInHierarchy)
            {
                playing = true;
                startedAt = createdAt;
            }
        }

        public bool isPlaying
        {
            get
            {
                CheckPlayOnAwake();
                if (!playing || paused) return false;
                if (m_Looping) return true;
                // A non-looping system stops counting as playing exactly when its duration has
                // passed. Unity keeps it playing until its remaining particles have died.
                return Time.time - startedAt < m_Duration;
            }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.touched = true;
                if (ps.paused)
                {
                    ps.paused = false;
                    continue;
                }
                if (ps.isPlaying) continue;
                ps.playing = true;
                ps.startedAt = Time.time;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.touched = true;
                ps.playing = false;
                ps.paused = false;
            }
        }

        /// <summary>Removes the particles alive; the playing state stays.</summary>
        public void Clear()
        {
            Clear(true);
        }

        /// <summary>
        /// This is empty because this stub keeps no particles, whereas Unity's Clear removes the
        /// live ones.
        /// </summary>
        public void Clear(bool withChildren)
        {
        }

        /// <summary>Runs the system ahead by t seconds without drawing; restart begins it anew, paused.</summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.touched = true;
                if (restart || !ps.playing) ps.startedAt = Time.time - t;
                else ps.startedAt -= t;
                ps.playing = true;
                ps.paused = true;
            }
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool playOnAwake
            {
                get { return system.m_PlayOnAwake; }
                set { system.m_PlayOnAwake = value; }
            }

            public MinMaxGradient startColor
            {
                get { return new MinMaxGradient(system.m_StartColor); }
                set { system.m_StartColor = value.color; }
            }
        }

        public struct SubEmittersModule
        {
            private readonly ParticleSystem system;

            internal SubEmittersModule(ParticleSystem system)
            {
                this.system = system;
            }

            public int subEmittersCount
            {
                get { return system.m_SubEmitters.Count; }
            }

            public ParticleSystem GetSubEmitterSystem(int index)
            {
                return system.m_SubEmitters[index];
            }
        }

        /// <summary>
        /// This holds a single color only, while Unity's MinMaxGradient can also hold gradients and
        /// two-value modes.
        /// </summary>
        public struct MinMaxGradient
        {
            private Color m_Color;

            public MinMaxGradient(Color color)
            {
                m_Color = color;
            }

            public Color color
            {
                get { return m_Color; }
                set { m_Color = value; }
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }
    }

    /// <summary>Draws a particle system; the stand-in keeps only the renderer state.</summary>
    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
