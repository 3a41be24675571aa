// Stand-in for DOTween: the tween base (timing, delay, loops, callbacks, kill/complete) and Tweener.
using System;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Base of tweeners and sequences. A tween runs on the player loop's clock: the hidden updater
    /// advances it each frame by Time.deltaTime (or the unscaled delta when SetUpdate(true)),
    /// after its delay, through its loops, firing its callbacks.
    /// </summary>
    public abstract class Tween
    {
        public float timeScale = 1f;
        public bool isBackwards;
        public object id;
        public string stringId;
        public int intId = -999;
        public object target;
        public UpdateType updateType;
        public bool isIndependentUpdate;
        public TweenCallback onPlay;
        public TweenCallback onPause;
        public TweenCallback onRewind;
        public TweenCallback onUpdate;
        public TweenCallback onStepComplete;
        public TweenCallback onComplete;
        public TweenCallback onKill;
        public TweenCallback onStart;
        public bool isRelative;
        public float easeOvershootOrAmplitude = DOTween.defaultEaseOvershootOrAmplitude;
        public float easePeriod = DOTween.defaultEasePeriod;

        internal TweenType tweenType;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = DOTween.defaultLoopType;
        internal float delay;
        internal Ease easeType = DOTween.defaultEaseType;
        internal AnimationCurve easeCurve;
        internal EaseFunction customEase;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal bool isSpeedBased;
        internal bool isRecyclable;

        internal bool active = true;
        internal bool isPlaying;
        internal bool isComplete;
        internal bool startupDone;
        internal bool playedOnce;
        internal bool playPending;
        internal bool delayComplete = true;
        internal float elapsedDelay;
        internal int loopIndex;
        internal float position;
        internal bool isSequenced;
        internal Sequence sequenceParent;

        /// <summary>Duration of all loops (infinite for endless loops).</summary>
        internal float FullDuration
        {
            get
            {
                if (duration <= 0f) return 0f;
                return loops < 0 ? float.PositiveInfinity : duration * loops;
            }
        }

        /// <summary>Time elapsed through all loops, delay excluded.</summary>
        internal float FullPosition
        {
            get { return loopIndex * duration + position; }
        }

        /// <summary>Captures start values the first time the tween is positioned.</summary>
        internal virtual void Startup()
        {
        }

        /// <summary>Applies the tween at the given loop and position inside the loop.</summary>
        internal abstract void ApplyAt(int previousLoop, int loop, float pos, bool callbacks);

        /// <summary>Called after the tween went back to its start (sequences re-arm their callbacks).</summary>
        internal virtual void OnRewound()
        {
        }

        /// <summary>Kills nested tweens, if any.</summary>
        internal virtual void OnKilled()
        {
        }

        /// <summary>Fires a callback; errors inside it are logged and swallowed, as DOTween's safe mode does.</summary>
        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was taken care of: " + e);
            }
        }

        /// <summary>True when the tween's target is a Unity object that was destroyed.</summary>
        internal bool TargetDestroyed
        {
            get
            {
                UnityEngine.Object o = target as UnityEngine.Object;
                return !ReferenceEquals(o, null) && o == null;
            }
        }

        /// <summary>Advances a free (not sequenced) tween by the frame's delta.</summary>
        internal void Advance(float dt)
        {
            if (!active || !isPlaying) return;
            dt *= timeScale;
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
                delayComplete = true;
            }
            if (!BeginPlayback()) return;
            float current = FullPosition;
            GotoInternal(isBackwards ? current - dt : current + dt, true, true);
            if (active && isComplete && autoKill && !isSequenced) DoKill();
        }

        /// <summary>Fires OnStart (first time) and OnPlay (each time play begins); false if a callback stopped the tween.</summary>
        internal bool BeginPlayback()
        {
            if (!playedOnce)
            {
                playedOnce = true;
                Fire(onStart);
                if (!active) return false;
            }
            if (playPending)
            {
                playPending = false;
                Fire(onPlay);
                if (!active) return false;
                if (!isPlaying && !isSequenced) return false;
            }
            return true;
        }

        /// <summary>Positions a nested tween at a local time of its sequence.</summary>
        internal void SequencedGoto(float local, bool callbacks)
        {
            if (!active) return;
            if (callbacks && !BeginPlayback()) return;
            GotoInternal(local, callbacks, callbacks);
        }

        /// <summary>
        /// Moves the tween to a time through all loops and applies it; callbacks fires the tween's own
        /// callbacks, nestedCallbacks those of a sequence's timeline and nested tweens.
        /// </summary>
        internal void GotoInternal(float to, bool callbacks, bool nestedCallbacks)
        {
            if (!active) return;
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }
            int previousLoop = loopIndex;
            bool wasComplete = isComplete;
            float previousPosition = FullPosition;
            float full = FullDuration;
            if (float.IsNaN(to) || to < 0f) to = 0f;
            bool atEnd = (loops >= 0 || duration <= 0f) && to >= full;
            int newLoop;
            float newPos;
            if (atEnd)
            {
                newLoop = Math.Max(0, (loops < 0 ? 1 : loops) - 1);
                newPos = duration;
            }
            else
            {
                newLoop = (int)Math.Floor(to / duration);
                newPos = to - newLoop * duration;
                if (newPos < 0f) newPos = 0f;
            }
            loopIndex = newLoop;
            position = newPos;
            isComplete = atEnd;
            ApplyAt(previousLoop, newLoop, newPos, nestedCallbacks);
            if (!active || !callbacks)
            {
                if (atEnd && !wasComplete && !isSequenced) isPlaying = false;
                return;
            }
            Fire(onUpdate);
            if (!active) return;
            if (newLoop > previousLoop && !atEnd)
            {
                Fire(onStepComplete);
                if (!active) return;
            }
            if (atEnd && !wasComplete)
            {
                if (!isSequenced) isPlaying = false;
                Fire(onStepComplete);
                if (!active) return;
                Fire(onComplete);
                return;
            }
            if (isBackwards && to <= 0f && previousPosition > 0f)
            {
                if (!isSequenced) isPlaying = false;
                Fire(onRewind);
            }
        }

        // --- control, used by the extension methods --------------------------------------

        internal void DoKill()
        {
            if (!active) return;
            active = false;
            isPlaying = false;
            Fire(onKill);
            OnKilled();
        }

        internal void KillSilently()
        {
            if (!active) return;
            active = false;
            isPlaying = false;
            OnKilled();
        }

        internal void DoComplete(bool withCallbacks)
        {
            if (!active) return;
            if (isComplete)
            {
                if (autoKill && !isSequenced) DoKill();
                return;
            }
            delayComplete = true;
            if (!playedOnce)
            {
                playedOnce = true;
                Fire(onStart);
                if (!active) return;
            }
            if (loops < 0) loops = loopIndex + 1;
            GotoInternal(FullDuration, true, withCallbacks);
            if (active && !isSequenced) isPlaying = false;
            if (active && autoKill && !isSequenced) DoKill();
        }

        internal void DoPlay()
        {
            if (!active || isPlaying) return;
            if (isComplete && !isBackwards) return;
            isPlaying = true;
            playPending = true;
        }

        internal void DoPause()
        {
            if (!active || !isPlaying) return;
            isPlaying = false;
            Fire(onPause);
        }

        internal void DoRewind(bool includeDelay)
        {
            if (!active) return;
            isPlaying = false;
            if (startupDone) GotoInternal(0f, false, false);
            OnRewound();
            isComplete = false;
            loopIndex = 0;
            position = 0f;
            if (includeDelay)
            {
                elapsedDelay = 0f;
                delayComplete = delay <= 0f;
            }
        }

        internal void DoRestart(bool includeDelay, float changeDelayTo)
        {
            if (!active) return;
            if (changeDelayTo >= 0f) delay = changeDelayTo;
            isBackwards = false;
            DoRewind(includeDelay);
            if (!includeDelay) delayComplete = true;
            isPlaying = true;
            playPending = true;
        }
    }

    /// <summary>A tween that drives one value from its start to its end.</summary>
    public abstract class Tweener : Tween
    {
        internal bool isFrom;

        /// <summary>Writes the value at the eased percentage; incrementalLoops offsets Incremental loops.</summary>
        internal abstract void ApplyValue(float eased, int incrementalLoops);

        /// <summary>Swaps start and end so the tween runs from the given value to the current one.</summary>
        internal virtual void SetFrom(bool relative)
        {
        }

        internal override void ApplyAt(int previousLoop, int loop, float pos, bool callbacks)
        {
            float p = duration > 0f ? pos / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1f - p;
            float eased = EaseManager.Evaluate(this, p);
            ApplyValue(eased, loopType == LoopType.Incremental ? loop : 0);
        }
    }

    /// <summary>A tweener built from start-up and apply actions (jumps, shakes, punches, paths, blends).</summary>
    internal sealed class ActionTweener : Tweener
    {
        internal Action startup;
        internal Action<float, int> apply;
        internal Action<bool> from;

        internal override void Startup()
        {
            if (startup != null) startup();
        }

        internal override void ApplyValue(float eased, int incrementalLoops)
        {
            if (apply != null) apply(eased, incrementalLoops);
        }

        internal override void SetFrom(bool relative)
        {
            if (from != null) from(relative);
        }
    }
}
