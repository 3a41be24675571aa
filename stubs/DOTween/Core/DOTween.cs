// Stand-in for DOTween: the static DOTween class (defaults, generic To tweens, sequences, filtered control)
// and DOVirtual.
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Core.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Which new tweens play by themselves.</summary>
    public enum AutoPlay
    {
        None,
        AutoPlaySequences,
        AutoPlayTweeners,
        All
    }

    /// <summary>Entry point of the tween engine: defaults, generic tweens, sequences and filtered control.</summary>
    public static class DOTween
    {
        public static readonly string Version = "1.2.0-standin";
        public static bool useSafeMode = true;
        public static float timeScale = 1f;
        public static bool useSmoothDeltaTime;
        public static float maxSmoothUnscaledTime = 0.15f;
        public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;
        public static bool drawGizmos;
        public static UpdateType defaultUpdateType = UpdateType.Normal;
        public static bool defaultTimeScaleIndependent;
        public static AutoPlay defaultAutoPlay = AutoPlay.All;
        public static bool defaultAutoKill = true;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static bool defaultRecyclable;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static float defaultEasePeriod;

        private sealed class InitResult : IDOTweenInit
        {
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }
        }

        /// <summary>Initialises the engine (the updater object is made here or on the first tween).</summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            if (recycleAllByDefault.HasValue) defaultRecyclable = recycleAllByDefault.Value;
            if (useSafeMode.HasValue) DOTween.useSafeMode = useSafeMode.Value;
            if (logBehaviour.HasValue) DOTween.logBehaviour = logBehaviour.Value;
            TweenManager.EnsureUpdater();
            return new InitResult();
        }

        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
        {
        }

        /// <summary>Kills every tween.</summary>
        public static void Clear(bool destroy = false)
        {
            TweenManager.Clear();
        }

        public static void ClearCachedTweens()
        {
        }

        public static int Validate()
        {
            return 0;
        }

        /// <summary>Advances every tween by the given deltas (as a manual update).</summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            TweenManager.Update(deltaTime, unscaledDeltaTime);
        }

        // --- tweens ----------------------------------------------------------------------

        internal static T Register<T>(T t) where T : Tween
        {
            t.isIndependentUpdate = defaultTimeScaleIndependent;
            t.updateType = defaultUpdateType;
            bool auto = defaultAutoPlay == AutoPlay.All
                || (defaultAutoPlay == AutoPlay.AutoPlaySequences && t is Sequence)
                || (defaultAutoPlay == AutoPlay.AutoPlayTweeners && t is Tweener);
            t.isPlaying = auto;
            t.playPending = auto;
            t.isRecyclable = defaultRecyclable;
            TweenManager.Add(t);
            return t;
        }

        /// <summary>Tweens a float through a getter and a setter.</summary>
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Register(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, new FloatPlugin()));
        }

        /// <summary>Tweens a Vector2 through a getter and a setter.</summary>
        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Register(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, new Vector2Plugin()));
        }

        /// <summary>Tweens a Vector3 through a getter and a setter.</summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Register(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, new Vector3Plugin()));
        }

        /// <summary>Tweens a Color through a getter and a setter.</summary>
        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Register(new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration, new ColorPlugin()));
        }

        /// <summary>Tweens a rotation towards the given euler angles.</summary>
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration)
        {
            return Register(new TweenerCore<Quaternion, Vector3, QuaternionOptions>(getter, setter, endValue, duration, new QuaternionPlugin()));
        }

        /// <summary>A virtual tween: a float from a start to an end value, handed to the setter each update.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            return To(() => v, x =>
            {
                v = x;
                setter(x);
            }, endValue, duration);
        }

        /// <summary>Tweens only one axis of a Vector3.</summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> ToAxis(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float endValue, float duration, AxisConstraint axisConstraint = AxisConstraint.X)
        {
            Vector3 end = new Vector3(axisConstraint == AxisConstraint.X ? endValue : 0f, axisConstraint == AxisConstraint.Y ? endValue : 0f, axisConstraint == AxisConstraint.Z ? endValue : 0f);
            TweenerCore<Vector3, Vector3, VectorOptions> t = To(getter, setter, end, duration);
            t.plugOptions.axisConstraint = axisConstraint;
            return t;
        }

        /// <summary>Tweens only the alpha of a Color.</summary>
        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            TweenerCore<Color, Color, ColorOptions> t = To(getter, setter, new Color(0f, 0f, 0f, endValue), duration);
            t.plugOptions.alphaOnly = true;
            return t;
        }

        /// <summary>A new empty sequence.</summary>
        public static Sequence Sequence()
        {
            return Register(new Sequence());
        }

        // --- filtered control ------------------------------------------------------------

        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            List<Tween> list = TweenManager.Filter(targetOrId);
            foreach (Tween t in list) t.DoComplete(withCallbacks);
            return list.Count;
        }

        public static int CompleteAll(bool withCallbacks = false)
        {
            List<Tween> list = TweenManager.Active();
            foreach (Tween t in list) t.DoComplete(withCallbacks);
            return list.Count;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            List<Tween> list = TweenManager.Filter(targetOrId);
            foreach (Tween t in list)
            {
                if (complete) t.DoComplete(true);
                t.DoKill();
            }
            return list.Count;
        }

        public static int KillAll(bool complete = false)
        {
            List<Tween> list = TweenManager.Active();
            foreach (Tween t in list)
            {
                if (complete) t.DoComplete(true);
                t.DoKill();
            }
            return list.Count;
        }

        public static int KillAll(bool complete, params object[] idsOrTargetsToExclude)
        {
            List<Tween> list = TweenManager.Active().Where(t => idsOrTargetsToExclude == null || !idsOrTargetsToExclude.Any(x => TweenManager.Matches(t, x))).ToList();
            foreach (Tween t in list)
            {
                if (complete) t.DoComplete(true);
                t.DoKill();
            }
            return list.Count;
        }

        public static int Pause(object targetOrId)
        {
            List<Tween> list = TweenManager.Filter(targetOrId).Where(t => t.isPlaying).ToList();
            foreach (Tween t in list) t.DoPause();
            return list.Count;
        }

        public static int PauseAll()
        {
            List<Tween> list = TweenManager.Active().Where(t => t.isPlaying).ToList();
            foreach (Tween t in list) t.DoPause();
            return list.Count;
        }

        public static int Play(object targetOrId)
        {
            List<Tween> list = TweenManager.Filter(targetOrId).Where(t => !t.isPlaying).ToList();
            foreach (Tween t in list) t.DoPlay();
            return list.Count;
        }

        public static int PlayAll()
        {
            List<Tween> list = TweenManager.Active().Where(t => !t.isPlaying).ToList();
            foreach (Tween t in list) t.DoPlay();
            return list.Count;
        }

        public static int Restart(object targetOrId, bool includeDelay = true, float changeDelayTo = -1f)
        {
            List<Tween> list = TweenManager.Filter(targetOrId);
            foreach (Tween t in list) t.DoRestart(includeDelay, changeDelayTo);
            return list.Count;
        }

        public static int RestartAll(bool includeDelay = true)
        {
            List<Tween> list = TweenManager.Active();
            foreach (Tween t in list) t.DoRestart(includeDelay, -1f);
            return list.Count;
        }

        public static int Rewind(object targetOrId, bool includeDelay = true)
        {
            List<Tween> list = TweenManager.Filter(targetOrId);
            foreach (Tween t in list) t.DoRewind(includeDelay);
            return list.Count;
        }

        public static int RewindAll(bool includeDelay = true)
        {
            List<Tween> list = TweenManager.Active();
            foreach (Tween t in list) t.DoRewind(includeDelay);
            return list.Count;
        }

        public static int TogglePause(object targetOrId)
        {
            List<Tween> list = TweenManager.Filter(targetOrId);
            foreach (Tween t in list)
            {
                if (t.isPlaying) t.DoPause();
                else t.DoPlay();
            }
            return list.Count;
        }

        public static int Flip(object targetOrId)
        {
            List<Tween> list = TweenManager.Filter(targetOrId);
            foreach (Tween t in list) t.isBackwards = !t.isBackwards;
            return list.Count;
        }

        public static int Goto(object targetOrId, float to, bool andPlay = false)
        {
            List<Tween> list = TweenManager.Filter(targetOrId);
            foreach (Tween t in list) t.DoGoto(to, andPlay);
            return list.Count;
        }

        /// <summary>True if a tween with this target or id is alive (and playing, if asked).</summary>
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            return TweenManager.Filter(targetOrId).Any(t => !alsoCheckIfIsPlaying || t.isPlaying);
        }

        public static int TotalPlayingTweens()
        {
            return TweenManager.Active().Count(t => t.isPlaying);
        }

        public static List<Tween> PlayingTweens()
        {
            List<Tween> list = TweenManager.Active().Where(t => t.isPlaying).ToList();
            return list.Count > 0 ? list : null;
        }

        public static List<Tween> PausedTweens()
        {
            List<Tween> list = TweenManager.Active().Where(t => !t.isPlaying).ToList();
            return list.Count > 0 ? list : null;
        }

        public static List<Tween> TweensById(object id, bool playingOnly = false)
        {
            List<Tween> list = TweenManager.Filter(id).Where(t => !playingOnly || t.isPlaying).ToList();
            return list.Count > 0 ? list : null;
        }

        public static List<Tween> TweensByTarget(object target, bool playingOnly = false)
        {
            List<Tween> list = TweenManager.Active().Where(t => ReferenceEquals(t.target, target) && (!playingOnly || t.isPlaying)).ToList();
            return list.Count > 0 ? list : null;
        }
    }

    /// <summary>Tweens and helpers that drive no object: eased values, delayed calls, virtual floats.</summary>
    public static class DOVirtual
    {
        /// <summary>The value between from and to at the given 0..1 lifetime, eased.</summary>
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, lifetimePercentage, DOTween.defaultEaseOvershootOrAmplitude, DOTween.defaultEasePeriod);
        }

        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType, float overshoot)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, lifetimePercentage, overshoot, DOTween.defaultEasePeriod);
        }

        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType, float amplitude, float period)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, lifetimePercentage, amplitude, period);
        }

        public static float EasedValue(float from, float to, float lifetimePercentage, AnimationCurve easeCurve)
        {
            return from + (to - from) * easeCurve.Evaluate(lifetimePercentage);
        }

        /// <summary>Calls the callback after the delay (real time unless ignoreTimeScale is false).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Sequence s = DOTween.Sequence();
            s.AppendInterval(delay);
            s.AppendCallback(callback);
            s.isIndependentUpdate = ignoreTimeScale;
            return s;
        }

        /// <summary>A virtual float tween that hands each value to the callback.</summary>
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return DOTween.To(x => onVirtualUpdate(x), from, to, duration);
        }
    }
}
