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
        public static bool useSafeMode = true;
        public static float timeScale = 1f;
        public static UpdateType defaultUpdateType = UpdateType.Normal;
        public static bool defaultTimeScaleIndependent;
        public static AutoPlay defaultAutoPlay = AutoPlay.All;
        public static bool defaultAutoKill = true;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static bool defaultRecyclable;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static float defaultEaseOvershootOrAmplitude = 1.70158f;
        public static float defaultEasePeriod;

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
    }

    /// <summary>Tweens and helpers that drive no object: eased values, delayed calls, virtual floats.</summary>
    public static class DOVirtual
    {
        /// <summary>The value between from and to at the given 0..1 lifetime, eased.</summary>
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, lifetimePercentage, DOTween.defaultEaseOvershootOrAmplitude, DOTween.defaultEasePeriod);
        }
    }
}
