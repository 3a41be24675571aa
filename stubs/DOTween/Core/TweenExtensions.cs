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

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (Ok(t) && !t.isSequenced) t.autoKill = autoKillOnCompletion;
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

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (Ok(t)) t.isIndependentUpdate = isIndependentUpdate;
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

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Ok(t)) t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (Ok(t)) t.onComplete = action;
            return t;
        }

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
    }

    /// <summary>Control and information. All accept a null or killed tween.</summary>
    public static class TweenExtensions
    {
        private static bool Ok(Tween t)
        {
            return t != null && t.active;
        }

        public static void Complete(this Tween t, bool withCallbacks)
        {
            if (Ok(t)) t.DoComplete(withCallbacks);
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

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (Ok(t)) t.DoRestart(includeDelay, changeDelayTo);
        }

        /// <summary>Duration of one loop, or of all loops (infinite for endless loops).</summary>
        public static float Duration(this Tween t, bool includeLoops = true)
        {
            // Only null is checked here and in ElapsedPercentage, so a killed tween still reports
            // its stored duration and position. DOTween instead returns 0 for a tween that is no
            // longer active.
            if (t == null) return 0f;
            if (!includeLoops) return t.duration;
            return t.loops < 0 ? float.PositiveInfinity : t.duration * t.loops;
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

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying;
        }
    }
}
