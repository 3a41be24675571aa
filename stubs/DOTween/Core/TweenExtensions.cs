// Stand-in for DOTween: the tween settings (SetEase, SetLoops, OnComplete...), sequence building (Append,
// Join, Insert...) and control/info methods (Kill, Complete, IsActive...) as extension methods.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Settings and sequence building. All accept a null or killed tween and do nothing then.</summary>
    public static class TweenSettingsExtensions
    {
        private static bool Ok(Tween t)
        {
            return t != null && t.active;
        }

        public static T SetAutoKill<T>(this T t) where T : Tween { return SetAutoKill(t, true); }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (Ok(t) && !t.isSequenced) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetId<T>(this T t, object objectId) where T : Tween
        {
            if (Ok(t)) t.id = objectId;
            return t;
        }

        public static T SetId<T>(this T t, string stringId) where T : Tween
        {
            if (Ok(t))
            {
                t.stringId = stringId;
                t.id = stringId;
            }
            return t;
        }

        public static T SetId<T>(this T t, int intId) where T : Tween
        {
            if (Ok(t))
            {
                t.intId = intId;
                t.id = intId;
            }
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (Ok(t)) t.target = target;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (Ok(t) && !t.isSequenced) t.loops = loops == 0 ? 1 : (loops < 0 ? -1 : loops);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (Ok(t) && !t.isSequenced)
            {
                t.loops = loops == 0 ? 1 : (loops < 0 ? -1 : loops);
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (Ok(t))
            {
                t.easeType = ease;
                t.easeCurve = null;
                t.customEase = null;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (Ok(t))
            {
                SetEase(t, ease);
                t.easeOvershootOrAmplitude = overshoot;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (Ok(t))
            {
                SetEase(t, ease);
                t.easeOvershootOrAmplitude = amplitude;
                t.easePeriod = period;
            }
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (Ok(t))
            {
                t.easeType = Ease.INTERNAL_Custom;
                t.easeCurve = animCurve;
                t.customEase = null;
            }
            return t;
        }

        public static T SetEase<T>(this T t, EaseFunction customEase) where T : Tween
        {
            if (Ok(t))
            {
                t.easeType = Ease.INTERNAL_Custom;
                t.customEase = customEase;
                t.easeCurve = null;
            }
            return t;
        }

        public static T SetRecyclable<T>(this T t) where T : Tween { return SetRecyclable(t, true); }

        public static T SetRecyclable<T>(this T t, bool recyclable) where T : Tween
        {
            if (Ok(t)) t.isRecyclable = recyclable;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (Ok(t)) t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
        {
            if (Ok(t)) t.updateType = updateType;
            return t;
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween
        {
            if (Ok(t))
            {
                t.updateType = updateType;
                t.isIndependentUpdate = isIndependentUpdate;
            }
            return t;
        }

        /// <summary>Waits the given seconds before the tween starts (a nested tween's delay shifts it on its sequence).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (Ok(t) && !t.isSequenced && !t.playedOnce)
            {
                t.delay = delay;
                t.elapsedDelay = 0f;
                t.delayComplete = delay <= 0f;
            }
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween { return SetRelative(t, true); }

        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        {
            if (Ok(t) && !t.startupDone) t.isRelative = isRelative;
            return t;
        }

        public static T SetSpeedBased<T>(this T t) where T : Tween { return SetSpeedBased(t, true); }

        public static T SetSpeedBased<T>(this T t, bool isSpeedBased) where T : Tween
        {
            if (Ok(t) && !t.isSequenced && !t.startupDone) t.isSpeedBased = isSpeedBased;
            return t;
        }

        /// <summary>Copies the settings of another tween (ease, loops, delay, callbacks, target, id...).</summary>
        public static T SetAs<T>(this T t, Tween asTween) where T : Tween
        {
            if (!Ok(t) || asTween == null) return t;
            t.timeScale = asTween.timeScale;
            t.isBackwards = asTween.isBackwards;
            t.id = asTween.id;
            t.stringId = asTween.stringId;
            t.intId = asTween.intId;
            t.target = asTween.target;
            t.updateType = asTween.updateType;
            t.isIndependentUpdate = asTween.isIndependentUpdate;
            t.onStart = asTween.onStart;
            t.onPlay = asTween.onPlay;
            t.onPause = asTween.onPause;
            t.onRewind = asTween.onRewind;
            t.onUpdate = asTween.onUpdate;
            t.onStepComplete = asTween.onStepComplete;
            t.onComplete = asTween.onComplete;
            t.onKill = asTween.onKill;
            t.onWaypointChange = asTween.onWaypointChange;
            t.isRelative = asTween.isRelative;
            t.easeType = asTween.easeType;
            t.easeCurve = asTween.easeCurve;
            t.customEase = asTween.customEase;
            t.easeOvershootOrAmplitude = asTween.easeOvershootOrAmplitude;
            t.easePeriod = asTween.easePeriod;
            if (!t.isSequenced)
            {
                t.loops = asTween.loops;
                t.loopType = asTween.loopType;
                t.autoKill = asTween.autoKill;
                SetDelay(t, asTween.delay);
            }
            return t;
        }

        // --- callbacks -------------------------------------------------------------------

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Ok(t)) t.onStart = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Ok(t)) t.onPlay = action;
            return t;
        }

        public static T OnPause<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Ok(t)) t.onPause = action;
            return t;
        }

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Ok(t)) t.onRewind = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Ok(t)) t.onUpdate = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Ok(t)) t.onStepComplete = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Ok(t)) t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Ok(t)) t.onKill = action;
            return t;
        }

        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween
        {
            if (Ok(t)) t.onWaypointChange = action;
            return t;
        }

        // --- From ------------------------------------------------------------------------

        /// <summary>Runs the tween from its given end value to the current value.</summary>
        public static T From<T>(this T t) where T : Tweener { return From(t, false); }

        public static T From<T>(this T t, bool isRelative) where T : Tweener
        {
            if (Ok(t) && !t.playedOnce) t.SetFrom(isRelative || t.isRelative);
            return t;
        }

        // --- sequences -------------------------------------------------------------------

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (Ok(s)) s.AppendTween(t);
            return s;
        }

        public static Sequence Prepend(this Sequence s, Tween t)
        {
            if (Ok(s)) s.PrependTween(t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            if (Ok(s)) s.JoinTween(t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (Ok(s)) s.InsertTween(atPosition, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (Ok(s)) s.DoAppendInterval(interval);
            return s;
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            if (Ok(s)) s.DoPrependInterval(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (Ok(s)) s.DoInsertCallback(s.duration, callback);
            return s;
        }

        public static Sequence PrependCallback(this Sequence s, TweenCallback callback)
        {
            if (Ok(s)) s.DoPrependCallback(callback);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (Ok(s)) s.DoInsertCallback(atPosition, callback);
            return s;
        }

        // --- plugin options --------------------------------------------------------------

        public static Tweener SetOptions(this TweenerCore<float, float, FloatOptions> t, bool snapping)
        {
            if (Ok(t)) t.plugOptions.snapping = snapping;
            return t;
        }

        public static Tweener SetOptions(this TweenerCore<Vector2, Vector2, VectorOptions> t, bool snapping)
        {
            if (Ok(t)) t.plugOptions.snapping = snapping;
            return t;
        }

        public static Tweener SetOptions(this TweenerCore<Vector2, Vector2, VectorOptions> t, AxisConstraint axisConstraint, bool snapping = false)
        {
            if (Ok(t))
            {
                t.plugOptions.axisConstraint = axisConstraint;
                t.plugOptions.snapping = snapping;
            }
            return t;
        }

        public static Tweener SetOptions(this TweenerCore<Vector3, Vector3, VectorOptions> t, bool snapping)
        {
            if (Ok(t)) t.plugOptions.snapping = snapping;
            return t;
        }

        public static Tweener SetOptions(this TweenerCore<Vector3, Vector3, VectorOptions> t, AxisConstraint axisConstraint, bool snapping = false)
        {
            if (Ok(t))
            {
                t.plugOptions.axisConstraint = axisConstraint;
                t.plugOptions.snapping = snapping;
            }
            return t;
        }

        public static Tweener SetOptions(this TweenerCore<Color, Color, ColorOptions> t, bool alphaOnly)
        {
            if (Ok(t)) t.plugOptions.alphaOnly = alphaOnly;
            return t;
        }
    }

    /// <summary>Control and information. All accept a null or killed tween.</summary>
    public static class TweenExtensions
    {
        private static bool Ok(Tween t)
        {
            return t != null && t.active;
        }

        public static void Complete(this Tween t)
        {
            Complete(t, false);
        }

        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (Ok(t)) t.DoComplete(withCallbacks);
        }

        public static void Flip(this Tween t)
        {
            if (Ok(t)) t.isBackwards = !t.isBackwards;
        }

        public static void ForceInit(this Tween t)
        {
            if (Ok(t) && !t.startupDone)
            {
                t.startupDone = true;
                t.Startup();
            }
        }

        public static void Goto(this Tween t, float to, bool andPlay = false)
        {
            if (Ok(t)) t.DoGoto(to, andPlay);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (!Ok(t)) return;
            if (complete) t.DoComplete(true);
            t.DoKill();
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (Ok(t)) t.DoPause();
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (Ok(t)) t.DoPlay();
            return t;
        }

        public static void PlayBackwards(this Tween t)
        {
            if (!Ok(t)) return;
            t.isBackwards = true;
            t.DoPlay();
        }

        public static void PlayForward(this Tween t)
        {
            if (!Ok(t)) return;
            t.isBackwards = false;
            t.DoPlay();
        }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (Ok(t)) t.DoRestart(includeDelay, changeDelayTo);
        }

        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (Ok(t)) t.DoRewind(includeDelay);
        }

        public static void SmoothRewind(this Tween t)
        {
            if (!Ok(t)) return;
            t.isBackwards = true;
            t.DoPlay();
        }

        public static void TogglePause(this Tween t)
        {
            if (!Ok(t)) return;
            if (t.isPlaying) t.DoPause();
            else t.DoPlay();
        }

        // --- yield instructions ----------------------------------------------------------

        private sealed class TweenWait : CustomYieldInstruction
        {
            private readonly System.Func<bool> keepWaitingWhile;

            public TweenWait(System.Func<bool> keepWaitingWhile)
            {
                this.keepWaitingWhile = keepWaitingWhile;
            }

            public override bool keepWaiting
            {
                get { return keepWaitingWhile(); }
            }
        }

        /// <summary>For coroutines: waits until the tween completes or is killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new TweenWait(() => t != null && t.active && !t.isComplete);
        }

        public static CustomYieldInstruction WaitForRewind(this Tween t)
        {
            return new TweenWait(() => t != null && t.active && (t.playedOnce && t.FullPosition > 0f || !t.playedOnce));
        }

        public static CustomYieldInstruction WaitForKill(this Tween t)
        {
            return new TweenWait(() => t != null && t.active);
        }

        public static CustomYieldInstruction WaitForElapsedLoops(this Tween t, int elapsedLoops)
        {
            return new TweenWait(() => t != null && t.active && t.CompletedLoopsCount < elapsedLoops);
        }

        public static CustomYieldInstruction WaitForPosition(this Tween t, float position)
        {
            return new TweenWait(() => t != null && t.active && t.FullPosition < position);
        }

        public static CustomYieldInstruction WaitForStart(this Tween t)
        {
            return new TweenWait(() => t != null && t.active && !t.playedOnce);
        }

        // --- information -----------------------------------------------------------------

        public static int CompletedLoops(this Tween t)
        {
            return t == null ? 0 : t.CompletedLoopsCount;
        }

        public static float Delay(this Tween t)
        {
            return t == null ? 0f : t.delay;
        }

        public static float ElapsedDelay(this Tween t)
        {
            return t == null ? 0f : t.elapsedDelay;
        }

        /// <summary>Duration of one loop, or of all loops (infinite for endless loops).</summary>
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            if (!includeLoops) return t.duration;
            return t.loops < 0 ? float.PositiveInfinity : t.duration * t.loops;
        }

        public static float Elapsed(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            return includeLoops ? t.FullPosition : t.position;
        }

        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (t == null) return 0f;
            if (includeLoops)
            {
                float full = t.loops < 0 ? t.duration : t.duration * t.loops;
                if (t.loops < 0) return t.duration > 0f ? t.position / t.duration : 1f;
                return full > 0f ? t.FullPosition / full : (t.isComplete ? 1f : 0f);
            }
            return t.duration > 0f ? t.position / t.duration : (t.isComplete ? 1f : 0f);
        }

        public static float ElapsedDirectionalPercentage(this Tween t)
        {
            if (t == null) return 0f;
            float p = ElapsedPercentage(t, false);
            return t.loopType == LoopType.Yoyo && t.loopIndex % 2 == 1 ? 1f - p : p;
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsBackwards(this Tween t)
        {
            return t != null && t.isBackwards;
        }

        public static bool IsComplete(this Tween t)
        {
            return t != null && t.active && t.isComplete;
        }

        public static bool IsInitialized(this Tween t)
        {
            return t != null && t.startupDone;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying;
        }

        public static int Loops(this Tween t)
        {
            return t == null ? 0 : t.loops;
        }
    }
}
