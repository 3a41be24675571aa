// Stand-in for DOTween: the enums and callback delegates of DG.Tweening, DG.Tweening.Core and
// DG.Tweening.Plugins.Options as the project uses them.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Callback without arguments, fired by tweens (OnComplete, OnUpdate...).</summary>
    public delegate void TweenCallback();

    /// <summary>Callback with one argument (e.g. the waypoint index of a path tween).</summary>
    public delegate void TweenCallback<in T>(T value);

    /// <summary>A custom ease: time elapsed, duration, overshoot or amplitude, period; returns the eased 0..1 value.</summary>
    public delegate float EaseFunction(float time, float duration, float overshootOrAmplitude, float period);

    /// <summary>The easing curves (Robert Penner's equations, plus a few of DOTween's own).</summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce,
        Flash,
        InFlash,
        OutFlash,
        InOutFlash,
        INTERNAL_Zero,
        INTERNAL_Custom
    }

    /// <summary>How a looping tween starts its next loop.</summary>
    public enum LoopType
    {
        /// <summary>Each loop starts again from the start value.</summary>
        Restart,
        /// <summary>Each loop plays back and forth.</summary>
        Yoyo,
        /// <summary>Each loop continues from the end of the previous one.</summary>
        Incremental
    }

    /// <summary>How a rotation tween interprets its end value.</summary>
    public enum RotateMode
    {
        /// <summary>Shortest way, never more than 360 degrees.</summary>
        Fast,
        /// <summary>Euler angles are tweened as given, so rotations beyond 360 degrees turn fully.</summary>
        FastBeyond360,
        /// <summary>The value is added to the start rotation around the world axes.</summary>
        WorldAxisAdd,
        /// <summary>The value is added to the start rotation around the local axes.</summary>
        LocalAxisAdd
    }

    /// <summary>Kind of path through the waypoints.</summary>
    public enum PathType
    {
        Linear,
        CatmullRom,
        CubicBezier
    }

    /// <summary>Orientation mode of a path (kept; path tweens here do not orient their target).</summary>
    public enum PathMode
    {
        Ignore,
        Full3D,
        TopDown2D,
        Sidescroller2D
    }

    /// <summary>Restricts a vector tween to one axis.</summary>
    public enum AxisConstraint
    {
        None = 0,
        X = 2,
        Y = 4,
        Z = 8,
        W = 16
    }

    /// <summary>Which clock a tween follows.</summary>
    public enum UpdateType
    {
        Normal,
        Late,
        Fixed,
        Manual
    }

    /// <summary>Kind of a tween.</summary>
    public enum TweenType
    {
        Tweener,
        Sequence,
        Callback
    }

}

namespace DG.Tweening.Core
{
    /// <summary>Reads the value a tween drives.</summary>
    public delegate T DOGetter<out T>();

    /// <summary>Writes the value a tween drives.</summary>
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Options of a plugin.</summary>
    public interface IPlugOptions
    {
        void Reset();
    }

    /// <summary>Options of float tweens.</summary>
    public struct FloatOptions : IPlugOptions
    {
        public bool snapping;

        public void Reset() { snapping = false; }
    }

    /// <summary>Options of vector tweens: one-axis constraint and snapping to integers.</summary>
    public struct VectorOptions : IPlugOptions
    {
        public AxisConstraint axisConstraint;
        public bool snapping;

        public void Reset() { axisConstraint = AxisConstraint.None; snapping = false; }
    }

    /// <summary>Options of colour tweens: alpha only.</summary>
    public struct ColorOptions : IPlugOptions
    {
        public bool alphaOnly;

        public void Reset() { alphaOnly = false; }
    }

    /// <summary>Options of rotation tweens.</summary>
    public struct QuaternionOptions : IPlugOptions
    {
        public RotateMode rotateMode;
        public AxisConstraint axisConstraint;
        public Vector3 up;

        public void Reset() { rotateMode = RotateMode.Fast; axisConstraint = AxisConstraint.None; up = Vector3.zero; }
    }

    /// <summary>Options of path tweens.</summary>
    public struct PathOptions : IPlugOptions
    {
        public PathMode mode;
        public bool isClosedPath;
        public bool useLocalPosition;

        public void Reset() { mode = PathMode.Ignore; isClosedPath = false; useLocalPosition = false; }
    }
}
