/*
 * Plays a flip-book of SVG frames on the SVGRenderer of the same object, advancing a time-based
 * progress each LateUpdate and showing the frame at that position. Progress runs in seconds from 0
 * to Duration, which is the frame count divided by 18 or by a custom fps, and direction decides
 * whether it counts up or down. When progress passes an end, AnimationEnded applies the wrap mode
 * (stop, repeat or reverse), with loops capping the repeats. Play, stop, complete and frame-change
 * events fire at those transitions.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using EasyEditor;
using SVGImporter;

namespace DRATEREX.Town.Core
{
    [RequireComponent(typeof(SVGRenderer))]
    public class StreetSVGAnimator : MonoBehaviour
    {
        [Inspector(group = "Frames Control", order = 1)]
        [SerializeField]
        private SVGAsset[] frames;

        public const float standardFPS = 18f;

        [Inspector(group = "Animation Settings")]
        [SerializeField]
        private bool useStandardFPS = true;

        [Visibility("useStandardFPS", false)]
        [SerializeField]
        private float fps = 1f;

        public WrapMode wrapMode;// Animator will repeat
        public bool playOnAwake = true;// Sequence will start after Awake function
        public int currentLoop = 0;// Current amount of loops
        public bool rewind;

        /// <summary>
        /// Used only by Start: when above 0, autoplay waits this many seconds.
        /// </summary>
        [SerializeField]
        private float delayPlayTime = -1f;
        public float timeScale = 1f;// If 0, animation will be paused

        [SerializeField]
        protected bool _isPlaying = false;
        protected SVGRenderer svgRenderer;

        /// <summary>
        /// Seconds into the animation, kept between 0 and Duration after wrapping.
        /// </summary>
        public float progress = 0f;
        /// <summary>
        /// True counts progress up and false counts it down; PING_PONG flips this at each end.
        /// </summary>
        public bool direction = true;

        /// <summary>
        /// Number of extra passes allowed for LOOP and PING_PONG; a negative value means unlimited.
        /// </summary>
        public int loops = -1;

        #region Public Properties

        #region Animation
        /// <summary>
        /// Last index reported to onFrameChange; it starts at -1 so the first UpdateMesh always
        /// reports.
        /// </summary>
        private int currentIndex = -1;

        /// <summary>
        /// Cached length in seconds; a negative value means Duration has not computed it yet.
        /// </summary>
        private float duration = -1;

        public SVGAsset[] Frames
        {
            get { return frames; }
            set
            {
                this.frames = value;
                // Recomputed here because Duration only computes while the cache is negative; for
                // example, 9 frames at 18 fps last 0.5 s.
                this.duration = frames.Length / (useStandardFPS ? standardFPS : fps);
            }
        }

        public SVGRenderer SvgRender
        {
            get
            {
                if (svgRenderer == null)
                {
                    svgRenderer = GetComponent<SVGRenderer>();
                }
                return svgRenderer;
            }
        }

        [SerializeField]
        private bool isUpdateMeshOnEnable = true;

        #endregion

        #region Callback Events

        public OnCompleteEvent OnComplete
        {
            get { return this.m_onComplete; }
        }

        [SerializeField]
        protected UnityEvent onPlay;

        public UnityEvent OnPlay
        {
            get { return onPlay; }
        }

        [SerializeField]
        protected UnityEvent onStop;

        public UnityEvent OnStop
        {
            get { return onStop; }
        }

        [Inspector(group = "Events")]
        [FormerlySerializedAs("onComplete")]
        [SerializeField]
        protected OnCompleteEvent m_onComplete = new OnCompleteEvent();

        [FormerlySerializedAs("onFrameChange")]
        [SerializeField]
        protected OnFrameChangeEvent m_onFrameChange = new OnFrameChangeEvent();

        public OnFrameChangeEvent OnFrameChange
        {
            set { m_onFrameChange = value; }
            get { return m_onFrameChange; }
        }
        #endregion

        #endregion

        #region Runtime Functions

        /// <summary>
        /// Play animation
        /// </summary>
        public void Play()
        {
            // onPlay fires only on the transition from stopped or paused to playing.
            if (!_isPlaying && onPlay != null)
            {
                onPlay.Invoke();
            }
            _isPlaying = true;
        }


        /// <summary>
        /// Stop animation
        /// </summary>
        public void Stop()
        {
            this.currentLoop = 0;
            // Rewinds to the start edge of the current direction: 0 going forward, Duration going
            // backward.
            this.progress = this.direction ? 0f : this.Duration;

            if (_isPlaying)
            {
                FireStopEvent();
            }
            _isPlaying = false;
        }


        /// <summary>
        /// pause animation
        /// </summary>
        public void Pause()
        {
            // Keeps progress and loop count, so a later Play resumes from here.
            _isPlaying = false;
        }


        /// <summary>
        /// Restart animation (Stop animation and Play it again)
        /// </summary>
        public void Restart()
        {
            this.Stop();
            this.Play();
        }

        public void DelayRestart(float delayTime)
        {
            this.Stop();

            // Stops now and schedules Play after delayTime seconds through InvokeHelper.
            InvokeHelper.Invoke(this.Play, delayTime);
        }

        public void Restart(float canRestartProgress)
        {
            // Restarts only near either end. Going forward with a threshold of 0.8, a normalized
            // progress of 0.9 or 0.02 restarts and 0.5 does not; going backward the checks mirror.
            bool canRestart = this.direction ? (this.NormalizedProgress > canRestartProgress || this.NormalizedProgress < 0.05f) : (this.NormalizedProgress < canRestartProgress || this.NormalizedProgress > 0.95f);

            if (canRestart)
            {
                this.Stop();
                this.Play();
            }
        }

        /// <summary>
        /// Is animator playing now?
        /// </summary>
        public bool isPlaying
        {
            get { return _isPlaying; }
        }
        #endregion

        #region Animation Frames

        public void LastFrame()
        {
            if (frames.Length < 1)
            {
                return;
            }
            // Uses the renderer cached in Awake, without calling TryInitialize.
            svgRenderer.vectorGraphics = frames[frames.Length - 1];
        }

        public void UpdateFrame(int index)
        {
            if (frames.Length > index)
            {
                svgRenderer.vectorGraphics = frames[index];
            }
        }

        #endregion

        #region Mesh Related
        public float FramePerSecond
        {
            get { return this.fps; }
            set
            {
                // Rescales progress so the normalized position holds. With useStandardFPS off, 12
                // frames at 12 fps and progress 0.5 of 1 s become progress 0.25 of 0.5 s at 24
                // fps.
                this.progress = this.progress / value * this.fps;
                this.fps = value;
                this.duration = frames.Length / (useStandardFPS ? standardFPS : fps);
            }
        }

        public void ResetFrame()
        {
            this.progress = this.direction ? 0f : this.Duration;
            UpdateMesh();
        }

        /// <summary>
        /// Update frame
        /// </summary>
        public void UpdateMesh()
        {
            TryInitialize();
            // Picks the frame by normalized progress: 10 frames at 0.37 give RoundToInt(3.2) = 3,
            // and 1.0 gives 9.5, which is rounded and clamped to 9. At least one frame is needed.
            int currentIndex = Mathf.Clamp(Mathf.RoundToInt(NormalizedProgress * frames.Length - 0.5f), 0, frames.Length - 1);
      
            // The graphic is assigned only when it differs, and onFrameChange fires only when the
            // index moves.
            if (svgRenderer.vectorGraphics != frames[currentIndex])
            {
                svgRenderer.vectorGraphics = frames[currentIndex];
            }
            if (this.currentIndex != currentIndex)
            {
                this.currentIndex = currentIndex;
                m_onFrameChange.Invoke(this, currentIndex);
            }
        }

        public float NormalizedProgress
        {
            get
            {
                // Zero frames give Duration 0, and a progress of 0 is returned instead of dividing
                // by zero.
                return Duration == 0 ? 0 : Mathf.Clamp01(progress / Duration);
            }
        }

        public float Duration
        {
            get
            {
                if (duration < 0)
                {
                    this.duration = this.frames.Length / (useStandardFPS ? standardFPS : fps);
                }
                return this.duration;
            }
        }

        #endregion

        #region Built-in methods

        private void Awake()
        {
            TryInitialize();
        }

        private void Start()
        {
            // If autoplay, play animation
            if (this.playOnAwake)
            {
                // The default of -1 means Play is called immediately.
                if (delayPlayTime > 0)
                {
                    InvokeHelper.Invoke(Play, delayPlayTime);
                }
                else
                {
                    Play();
                }
            }
        }

        private void OnEnable()
        {
            if (isUpdateMeshOnEnable)
            {
                // Shows the frame for the current progress as soon as the object is enabled,
                // before any playing.
                UpdateMesh();
            }
        }

        private void LateUpdate()
        {
            // Let's update animation if is playing
            if (!this._isPlaying)
            {
                return;
            }

            // If normal direction -----> update progress
            if (this.progress >= 0 && this.direction)
            {
                // Going forward adds scaled time, and reaching Duration ends a pass before the
                // wrapping below.
                this.progress += Time.deltaTime * timeScale;
                if (this.progress >= Duration)
                {
                    AnimationEnded();
                }
            }
            else if (this.progress <= Duration && !this.direction) // If backward direction -----> update progress
            {
                this.progress -= Time.deltaTime * timeScale;
                if (this.progress <= 0)
                {
                    AnimationEnded();
                }
            }

            switch (wrapMode)
            {
                case WrapMode.ONCE:
                    progress = Mathf.Clamp(this.progress, 0, this.Duration);
                    break;
                case WrapMode.LOOP:
                    // For example, with Duration 0.5 a progress of 0.53 becomes 0.03, and going
                    // backward -0.02 becomes 0.48.
                    progress = Mathf.Repeat(this.progress, this.Duration);
                    break;
                case WrapMode.PING_PONG:
                    progress = Mathf.Clamp(this.progress, 0, this.Duration);
                    break;
                default:
                    break;
            }

            // Runs even when AnimationEnded has just stopped playback, so the final or rewound
            // frame is shown.
            this.UpdateMesh();
        }

        private void TryInitialize()
        {
            if (svgRenderer == null)
            {
                svgRenderer = GetComponent<SVGRenderer>();
            }
        }

        private void FireStopEvent()
        {
            if (this.onStop != null)
            {
                this.onStop.Invoke();
            }
        }
        #endregion

        #region Methods

        private void AnimationEnded()
        {
            switch (wrapMode)
            {
                case WrapMode.ONCE:
                    // With rewind, Stop resets progress to the start; otherwise playback halts
                    // where it ended and onStop fires directly.
                    if (this.rewind)
                    {
                        this.Stop();
                    }
                    else
                    {
                        this._isPlaying = false;
                        this.FireStopEvent();
                    }
                    this.m_onComplete.Invoke(this);
                    break;
                case WrapMode.LOOP:
                    // With loops set to 2, ends 1 and 2 raise currentLoop to 1 and 2 and end 3
                    // finishes, so loops + 1 passes play.
                    if (this.loops >= 0 && this.currentLoop >= this.loops)
                    {
                        if (this.rewind)
                        {
                            this.Stop();
                        }
                        else
                        {
                            this.currentLoop = this.loops;
                            this._isPlaying = false;

                            FireStopEvent();
                        }
                        this.m_onComplete.Invoke(this);
                    }
                    else
                    {
                        this.currentLoop++;
                    }
                    break;

                case WrapMode.PING_PONG:
                    if (this.loops >= 0 && this.currentLoop >= this.loops)
                    {
                        if (this.rewind)
                        {
                            this.Stop();
                        }
                        else
                        {
                            this.currentLoop = this.loops;
                            this._isPlaying = false;

                            FireStopEvent();
                        }
                        this.m_onComplete.Invoke(this);
                    }
                    else
                    {
                        // Reversing at the clamped end makes the next frame count back the other
                        // way.
                        this.direction = !this.direction;
                        this.currentLoop++;
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
