// Stand-in for the Unity engine: the legacy Animation component and AnimationState. A state plays for its
// clip's length of player-loop time (or on, for a looping clip); its events call methods on the object as the
// time passes them. Nothing moves: the stand-in's clips carry no curves.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animation : Behaviour, IEnumerable
    {
        private static readonly List<Animation> running = new List<Animation>();

        [SerializeField] private AnimationClip m_Animation;
        [SerializeField] private List<AnimationClip> m_Clips = new List<AnimationClip>();
        [SerializeField] private List<string> m_ClipNames = new List<string>();
        [SerializeField] private bool m_PlayAutomatically = true;
        [NonSerialized] private Dictionary<string, AnimationState> states;
        [NonSerialized] private readonly float createdAt = Time.time;
        [NonSerialized] private bool touched;

        /// <summary>The default clip, played by Play() and automatically.</summary>
        public AnimationClip clip
        {
            get { return m_Animation; }
            set
            {
                m_Animation = value;
                if (value != null && GetClip(value.name) == null) AddClip(value, value.name);
            }
        }

        public bool playAutomatically
        {
            get { return m_PlayAutomatically; }
            set { m_PlayAutomatically = value; }
        }

        private Dictionary<string, AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new Dictionary<string, AnimationState>();
                    for (int i = 0; i < m_Clips.Count; i++)
                    {
                        if (m_Clips[i] != null) states[m_ClipNames[i]] = new AnimationState(this, m_ClipNames[i], m_Clips[i]);
                    }
                    if (m_Animation != null && !states.ContainsKey(m_Animation.name))
                    {
                        states[m_Animation.name] = new AnimationState(this, m_Animation.name, m_Animation);
                    }
                }
                // Automatic play starts here only when the states are first read, and its clock is
                // set back to when the component was created. Unity starts a playAutomatically
                // clip by itself when the component is enabled, without anything reading it.
                if (!touched && m_PlayAutomatically && m_Animation != null && isActiveAndEnabled)
                {
                    // Played automatically from the moment the component came to be.
                    touched = true;
                    AnimationState s = states[m_Animation.name];
                    s.Begin(createdAt);
                    Track();
                }
                return states;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                return name != null && States.TryGetValue(name, out s) ? s : null;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in States.Values)
                {
                    if (s.IsRunning) return true;
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.IsRunning;
        }

        public bool Play()
        {
            if (m_Animation == null) return false;
            return Play(m_Animation.name);
        }

        /// <summary>Plays the named state and stops the others; a state that is already playing carries on.</summary>
        public bool Play(string animation)
        {
            touched = true;
            AnimationState target = this[animation];
            if (target == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            if (!isActiveAndEnabled) return false;
            foreach (AnimationState s in States.Values)
            {
                if (s != target) s.Halt(false);
            }
            if (!target.IsRunning) target.Begin(Time.time);
            Track();
            return true;
        }

        /// <summary>Stops every state and rewinds it.</summary>
        public void Stop()
        {
            touched = true;
            foreach (AnimationState s in States.Values) s.Halt(true);
        }

        /// <summary>Applies the current pose of the playing states; the stand-in's clips move nothing.</summary>
        public void Sample()
        {
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            int at = m_ClipNames.IndexOf(newName);
            if (at >= 0)
            {
                m_Clips[at] = clip;
            }
            else
            {
                m_Clips.Add(clip);
                m_ClipNames.Add(newName);
            }
            States[newName] = new AnimationState(this, newName, clip);
        }

        public AnimationClip GetClip(string name)
        {
            int at = m_ClipNames.IndexOf(name);
            if (at >= 0) return m_Clips[at];
            return m_Animation != null && m_Animation.name == name ? m_Animation : null;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(States.Values).GetEnumerator();
        }

        // --- events, run by the player loop ----------------------------------------------

        private void Track()
        {
            if (!running.Contains(this)) running.Add(this);
            Engine.OnFrameStart -= Tick;
            Engine.OnFrameStart += Tick;
        }

        private static void Tick()
        {
            foreach (Animation a in running.ToArray())
            {
                if (a == null)
                {
                    running.Remove(a);
                    continue;
                }
                bool any = false;
                foreach (AnimationState s in new List<AnimationState>(a.States.Values))
                {
                    if (s.Advance(a.isActiveAndEnabled)) any = true;
                }
                if (!any) running.Remove(a);
            }
        }

        internal void FireEvent(AnimationEvent e)
        {
            if (string.IsNullOrEmpty(e.functionName) || gameObject == null) return;
            object arg = e.Argument;
            if (arg == null) gameObject.SendMessage(e.functionName, e.messageOptions);
            else gameObject.SendMessage(e.functionName, arg, e.messageOptions);
        }
    }

    public sealed class AnimationState
    {
        private readonly Animation owner;
        private bool playing;
        private float baseTime;
        private float baseClock;
        private float speedValue = 1f;
        private float lastEventTime;
        private bool pendingStart;

        internal AnimationState(Animation owner, string name, AnimationClip clip)
        {
            this.owner = owner;
            this.name = name;
            this.clip = clip;
            weight = 1f;
        }

        public string name { get; set; }

        public AnimationClip clip { get; private set; }

        /// <summary>
        /// The weight is only stored. Nothing here blends states by it, whereas Unity uses each
        /// state's weight to blend its curves with the others.
        /// </summary>
        public float weight { get; set; }

        public float length
        {
            get { return clip != null ? clip.length : 0f; }
        }

        /// <summary>Playback speed; 1 is normal, negative plays backwards.</summary>
        public float speed
        {
            get { return speedValue; }
            set
            {
                float now = time;
                speedValue = value;
                time = now;
            }
        }

        /// <summary>The state's time in seconds; it runs with the player loop's clock while playing.</summary>
        public float time
        {
            get { return playing ? baseTime + (Time.time - baseClock) * speedValue : baseTime; }
            set
            {
                baseTime = value;
                baseClock = Time.time;
                lastEventTime = value;
            }
        }

        /// <summary>True while playing and the clip has not run to its end (a looping clip runs on).</summary>
        internal bool IsRunning
        {
            get
            {
                if (!playing) return false;
                if (clip != null && clip.isLooping) return true;
                float t = time;
                return speedValue >= 0f ? t < length : t > 0f;
            }
        }

        internal void Begin(float clock)
        {
            if (speedValue < 0f && baseTime <= 0f) baseTime = length;
            baseClock = clock;
            lastEventTime = baseTime;
            pendingStart = true;
            playing = true;
        }

        internal void Halt(bool rewind)
        {
            if (playing) baseTime = time;
            playing = false;
            if (rewind) baseTime = 0f;
            lastEventTime = baseTime;
        }

        /// <summary>Fires the events passed since the last frame and ends the state at its clip's end; false once stopped.</summary>
        internal bool Advance(bool active)
        {
            if (!playing) return false;
            if (!active)
            {
                Halt(false);
                return false;
            }
            bool running = IsRunning;
            float now = time;
            float end = running ? now : (speedValue >= 0f ? length : 0f);
            if (clip != null && speedValue > 0f)
            {
                AnimationEvent[] events = clip.events;
                if (clip.isLooping && length > 0f)
                {
                    // Each pass over the loop fires the events in it.
                    float t0 = lastEventTime;
                    while (t0 < end || pendingStart)
                    {
                        float loopStart = Mathf.Floor(t0 / length) * length;
                        float segEnd = Mathf.Min(end, loopStart + length);
                        FireBetween(events, t0 - loopStart, segEnd - loopStart);
                        if (segEnd >= end) break;
                        t0 = segEnd;
                        pendingStart = true;
                    }
                }
                else
                {
                    FireBetween(events, lastEventTime, end);
                }
            }
            pendingStart = false;
            lastEventTime = end;
            if (!running)
            {
                // A clip that ran out stops and goes back to its start, as the engine's default wrap does.
                playing = false;
                baseTime = 0f;
                lastEventTime = 0f;
                return false;
            }
            return true;
        }

        private void FireBetween(AnimationEvent[] events, float from, float to)
        {
            foreach (AnimationEvent e in events)
            {
                bool after = e.time > from || pendingStart && e.time >= from;
                if (after && e.time <= to) owner.FireEvent(e);
            }
            pendingStart = false;
        }
    }
}
