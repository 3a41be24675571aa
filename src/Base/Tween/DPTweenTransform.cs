/*
 * Extension methods turn each move, scale, rotate or shake request into one motion record and
 * queue it on the object's DPTweenMotionRunner, which does all the per-frame work; nothing moves
 * during the call itself. Each frame the runner calls back into Evaluate, which handles zero
 * durations and otherwise runs the function GetEase picks. The ease functions take elapsed t,
 * start b, change c and duration d, and give b at t = 0 and b + c at t = d.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DRATEREX.Base.Tween
{
    /// <summary>
    /// Tweens of a Transform or RectTransform: move, scale, rotate and shake over time with an
    /// ease. Motions given to one object run one after another; StopCurrent ends the running one
    /// (where it is) and StopAll also drops the waiting ones. The callback runs when a motion
    /// reaches its end, not when it is stopped.
    /// </summary>
    public static class DPTweenTransform
    {
        #region Move

        /// <summary>
        /// Moves the anchored position.
        /// </summary>
        public static void DPMoveLocal(this RectTransform rectTransform, Vector2 target, float duration, DPTweenEaseType easeType, UnityAction onMotionFinished = null)
        {
            // The Vector2 target becomes a Vector3 with z 0. The runner replaces that z with the
            // start z for RECT motions, so the anchored z is kept.
            Add(rectTransform, DPTweenMotionType.MOVE, DPTweenMotionSpace.LOCAL, DPTweenMotionTransformType.RECT, target, duration, easeType, onMotionFinished);
        }

        /// <summary>
        /// Moves the world position in x and y; z stays.
        /// </summary>
        public static void DPMove(this RectTransform rectTransform, Vector2 target, float duration, DPTweenEaseType easeType, UnityAction onMotionFinished = null)
        {
            Add(rectTransform, DPTweenMotionType.MOVE, DPTweenMotionSpace.GLOBAL, DPTweenMotionTransformType.RECT, target, duration, easeType, onMotionFinished);
        }

        public static void DPMoveLocal(this Transform transform, Vector3 target, float duration, DPTweenEaseType easeType, UnityAction onMotionFinished = null)
        {
            // GENERAL motions keep all three target components, so z moves too.
            Add(transform, DPTweenMotionType.MOVE, DPTweenMotionSpace.LOCAL, DPTweenMotionTransformType.GENERAL, target, duration, easeType, onMotionFinished);
        }

        public static void DPMove(this Transform transform, Vector3 target, float duration, DPTweenEaseType easeType, UnityAction onMotionFinished = null)
        {
            Add(transform, DPTweenMotionType.MOVE, DPTweenMotionSpace.GLOBAL, DPTweenMotionTransformType.GENERAL, target, duration, easeType, onMotionFinished);
        }

        #endregion

        #region Scale

        /// <summary>
        /// Scales x and y; z stays.
        /// </summary>
        public static void DPScale(this RectTransform rectTransform, Vector2 target, float duration, DPTweenEaseType easeType, UnityAction onMotionFinished = null)
        {
            Add(rectTransform, DPTweenMotionType.SCALE, DPTweenMotionSpace.LOCAL, DPTweenMotionTransformType.RECT, target, duration, easeType, onMotionFinished);
        }

        public static void DPScale(this Transform transform, Vector3 target, float duration, DPTweenEaseType easeType, UnityAction onMotionFinished = null)
        {
            Add(transform, DPTweenMotionType.SCALE, DPTweenMotionSpace.LOCAL, DPTweenMotionTransformType.GENERAL, target, duration, easeType, onMotionFinished);
        }

        #endregion

        #region Rotate

        /// <summary>
        /// Turns the local rotation to the given Euler angles.
        /// </summary>
        public static void DPRotate(this RectTransform rectTransform, Vector3 targetEulerAngles, float duration, DPTweenEaseType easeType, UnityAction onMotionFinished = null)
        {
            // Rotate is the one RECT motion whose target z is not replaced, so all three Euler
            // angles given are used.
            Add(rectTransform, DPTweenMotionType.ROTATE, DPTweenMotionSpace.LOCAL, DPTweenMotionTransformType.RECT, targetEulerAngles, duration, easeType, onMotionFinished);
        }

        public static void DPRotate(this Transform transform, Vector3 targetEulerAngles, float duration, DPTweenEaseType easeType, UnityAction onMotionFinished = null)
        {
            Add(transform, DPTweenMotionType.ROTATE, DPTweenMotionSpace.LOCAL, DPTweenMotionTransformType.GENERAL, targetEulerAngles, duration, easeType, onMotionFinished);
        }

        #endregion

        #region Shake

        /// <summary>
        /// Shakes the anchored position along the axis by up to magnitude, fading as the ease
        /// goes, and ends where it started.
        /// </summary>
        public static void DPShake(this RectTransform rectTransform, RectTransform.Axis axis, float duration, DPTweenEaseType easeType, float magnitude, UnityAction onMotionFinished = null)
        {
            // The runner never reads the target of a shake, which moves around its start value.
            // Axis and magnitude are set on the record afterwards because CreateMotion takes
            // neither.
            var motion = CreateMotion(DPTweenMotionType.SHAKE, DPTweenMotionSpace.LOCAL, DPTweenMotionTransformType.RECT, Vector3.zero, duration, easeType, onMotionFinished);
            motion.axis = axis;
            motion.magnitude = magnitude;
            DPTweenMotionRunner.Get(rectTransform).Enqueue(motion);
        }

        /// <summary>
        /// Shakes the local position along the axis by up to magnitude, fading linearly.
        /// </summary>
        public static void DPShake(this Transform transform, RectTransform.Axis axis, float duration, float magnitude, UnityAction onMotionFinished = null)
        {
            // LinearNone has no case in GetEase and falls to the default, CsEase.EaseIn, a
            // straight line, so the fade is linear.
            var motion = CreateMotion(DPTweenMotionType.SHAKE, DPTweenMotionSpace.LOCAL, DPTweenMotionTransformType.GENERAL, Vector3.zero, duration, DPTweenEaseType.LinearNone, onMotionFinished);
            motion.axis = axis;
            motion.magnitude = magnitude;
            DPTweenMotionRunner.Get(transform).Enqueue(motion);
        }

        #endregion

        #region Stop

        /// <summary>
        /// Ends the running motion where it is; the next waiting motion starts.
        /// </summary>
        public static void StopCurrent(Transform transform)
        {
            // Uses Find rather than Get, so stopping an object that was never tweened adds no
            // runner and does nothing.
            var runner = DPTweenMotionRunner.Find(transform);
            if (runner != null)
            {
                runner.StopCurrent();
            }
        }

        /// <summary>
        /// Ends the running motion where it is and drops the waiting ones.
        /// </summary>
        public static void StopAll(Transform transform)
        {
            var runner = DPTweenMotionRunner.Find(transform);
            if (runner != null)
            {
                runner.StopAll();
            }
        }

        #endregion

        #region Ease

        /// <summary>
        /// Eased value between start and start + change at elapsed time t of duration d.
        /// </summary>
        public static float Evaluate(DPTweenEaseType easeType, float t, float start, float change, float d)
        {
            // A zero or negative duration returns the end value directly, so no ease ever divides
            // by zero.
            if (d <= 0f)
            {
                return start + change;
            }
            // The ease functions work in double, and the result is narrowed to float for Transform
            // values.
            return (float)GetEase(easeType)(t, start, change, d);
        }

        public static EaseDelegate GetEase(DPTweenEaseType easeType)
        {
            // Types without a case, such as LinearNone, fall to the default linear curve.
            switch (easeType)
            {
                case DPTweenEaseType.BounceIn: return BounceIn;
                case DPTweenEaseType.BounceOut: return BounceOut;
                case DPTweenEaseType.BounceInOut: return BounceInOut;
                // At fraction u = t/d the value is b + c·u²·((s+1)u − s). This stays below b until
                // u = s/(s+1), about 0.63, so the motion first moves backwards.
                case DPTweenEaseType.BackIn: return (t, b, c, d) => c * (t /= d) * t * ((BackOvershoot + 1) * t - BackOvershoot) + b;
                // Mirror of BackIn: it passes the target and settles back onto it at t = d.
                case DPTweenEaseType.BackOut: return (t, b, c, d) => c * ((t = t / d - 1) * t * ((BackOvershoot + 1) * t + BackOvershoot) + 1) + b;
                case DPTweenEaseType.BackInOut: return BackInOut;
                // Quarter-circle curve; t/d must stay within 0..1, or the square root gets a
                // negative argument.
                case DPTweenEaseType.CircularIn: return (t, b, c, d) => -c * (System.Math.Sqrt(1 - (t /= d) * t) - 1) + b;
                case DPTweenEaseType.CircularOut: return (t, b, c, d) => c * System.Math.Sqrt(1 - (t = t / d - 1) * t) + b;
                case DPTweenEaseType.CircularInOut: return CircularInOut;
                case DPTweenEaseType.CubicIn: return (t, b, c, d) => c * (t /= d) * t * t + b;
                case DPTweenEaseType.CubicOut: return (t, b, c, d) => c * ((t = t / d - 1) * t * t + 1) + b;
                // In-out eases divide t by d/2, so the first half runs u from 0 to 1 and the
                // second from 1 to 2. For example, d = 2 and t = 1.5 give u = 1.5, then (−0.5)³ +
                // 2 = 1.875, a value of b + 0.9375c.
                case DPTweenEaseType.CubicInOut: return (t, b, c, d) => (t /= d / 2) < 1 ? c / 2 * t * t * t + b : c / 2 * ((t -= 2) * t * t + 2) + b;
                case DPTweenEaseType.ElasticIn: return ElasticIn;
                case DPTweenEaseType.ElasticOut: return ElasticOut;
                case DPTweenEaseType.ElasticInOut: return ElasticInOut;
                // Without the t == 0 case the curve would start at b + c·2^−10, slightly off the
                // start.
                case DPTweenEaseType.ExpoIn: return (t, b, c, d) => t == 0 ? b : c * System.Math.Pow(2, 10 * (t / d - 1)) + b;
                // Likewise, the formula gives only 1 − 2^−10 of the change at t = d, so the end is
                // returned directly.
                case DPTweenEaseType.ExpoOut: return (t, b, c, d) => t == d ? b + c : c * (-System.Math.Pow(2, -10 * t / d) + 1) + b;
                case DPTweenEaseType.ExpoInOut: return ExpoInOut;
                case DPTweenEaseType.QuadIn: return (t, b, c, d) => c * (t /= d) * t + b;
                case DPTweenEaseType.QuadOut: return (t, b, c, d) => -c * (t /= d) * (t - 2) + b;
                case DPTweenEaseType.QuadInOut: return (t, b, c, d) => (t /= d / 2) < 1 ? c / 2 * t * t + b : -c / 2 * ((--t) * (t - 2) - 1) + b;
                case DPTweenEaseType.QuartIn: return (t, b, c, d) => c * (t /= d) * t * t * t + b;
                case DPTweenEaseType.QuartOut: return (t, b, c, d) => -c * ((t = t / d - 1) * t * t * t - 1) + b;
                case DPTweenEaseType.QuartInOut: return (t, b, c, d) => (t /= d / 2) < 1 ? c / 2 * t * t * t * t + b : -c / 2 * ((t -= 2) * t * t * t - 2) + b;
                case DPTweenEaseType.QuintIn:
                // Quint and Strong types share the same three CsStrong functions.
                case DPTweenEaseType.StrongIn: return CsStrong.EaseIn;
                case DPTweenEaseType.QuintOut:
                case DPTweenEaseType.StrongOut: return CsStrong.EaseOut;
                case DPTweenEaseType.QuintInOut:
                case DPTweenEaseType.StrongInOut: return CsStrong.EaseInOut;
                case DPTweenEaseType.SineIn: return (t, b, c, d) => -c * System.Math.Cos(t / d * (System.Math.PI / 2)) + c + b;
                case DPTweenEaseType.SineOut: return (t, b, c, d) => c * System.Math.Sin(t / d * (System.Math.PI / 2)) + b;
                case DPTweenEaseType.SineInOut: return (t, b, c, d) => -c / 2 * (System.Math.Cos(System.Math.PI * t / d) - 1) + b;
                // All three CsEase functions are the same line c·t/d + b, so the linear in, out
                // and in-out types move alike.
                case DPTweenEaseType.LinearEaseIn: return CsEase.EaseIn;
                case DPTweenEaseType.LinearEaseOut: return CsEase.EaseOut;
                case DPTweenEaseType.LinearEaseInOut: return CsEase.EaseInOut;
                default: return CsEase.EaseIn;
            }
        }

        private const double BackOvershoot = 1.70158;

        private static double BackInOut(double t, double b, double c, double d)
        {
            // A larger s deepens the dip and the overshoot, and the curve applies it to each half.
            double s = BackOvershoot * 1.525;
            if ((t /= d / 2) < 1) return c / 2 * (t * t * ((s + 1) * t - s)) + b;
            return c / 2 * ((t -= 2) * t * ((s + 1) * t + s) + 2) + b;
        }

        private static double BounceOut(double t, double b, double c, double d)
        {
            // Four parabolic arcs split at 1/2.75, 2/2.75 and 2.5/2.75 of the duration. Each arc
            // touches the target at its ends and dips to 0.75, 0.9375 and 0.984375 of the change.
            // At u = 1 the last arc gives 7.5625·(0.125/2.75)² + 0.984375 = 0.015625 + 0.984375 =
            // 1.
            if ((t /= d) < (1 / 2.75)) return c * (7.5625 * t * t) + b;
            if (t < (2 / 2.75)) return c * (7.5625 * (t -= (1.5 / 2.75)) * t + .75) + b;
            if (t < (2.5 / 2.75)) return c * (7.5625 * (t -= (2.25 / 2.75)) * t + .9375) + b;
            return c * (7.5625 * (t -= (2.625 / 2.75)) * t + .984375) + b;
        }

        private static double BounceIn(double t, double b, double c, double d)
        {
            // Runs BounceOut backwards in time and subtracts the result from c, so the bounces
            // come at the start.
            return c - BounceOut(d - t, 0, c, d) + b;
        }

        private static double BounceInOut(double t, double b, double c, double d)
        {
            // Each half bounces at double speed over half the change. b is passed as 0 and added
            // once, so it is not halved.
            if (t < d / 2) return BounceIn(t * 2, 0, c, d) * .5 + b;
            return BounceOut(t * 2 - d, 0, c, d) * .5 + c * .5 + b;
        }

        private static double CircularInOut(double t, double b, double c, double d)
        {
            if ((t /= d / 2) < 1) return -c / 2 * (System.Math.Sqrt(1 - t * t) - 1) + b;
            return c / 2 * (System.Math.Sqrt(1 - (t -= 2) * t) + 1) + b;
        }

        private static double ElasticIn(double t, double b, double c, double d)
        {
            // Both ends are returned directly because the oscillating formula does not land
            // exactly on b at t = 0.
            if (t == 0) return b;
            if ((t /= d) == 1) return b + c;
            // p is the oscillation period, 0.3 of the duration. The quarter-period shift s makes
            // the formula reach b + c at t = d, which matches the early return.
            double p = d * .3;
            double s = p / 4;
            return -(c * System.Math.Pow(2, 10 * (t -= 1)) * System.Math.Sin((t * d - s) * (2 * System.Math.PI) / p)) + b;
        }

        private static double ElasticOut(double t, double b, double c, double d)
        {
            if (t == 0) return b;
            if ((t /= d) == 1) return b + c;
            double p = d * .3;
            double s = p / 4;
            return c * System.Math.Pow(2, -10 * t) * System.Math.Sin((t * d - s) * (2 * System.Math.PI) / p) + c + b;
        }

        private static double ElasticInOut(double t, double b, double c, double d)
        {
            if (t == 0) return b;
            // Here u runs from 0 to 2, so the end is u == 2. The period is 1.5 times that of the
            // one-sided curves.
            if ((t /= d / 2) == 2) return b + c;
            double p = d * (.3 * 1.5);
            double s = p / 4;
            if (t < 1) return -.5 * (c * System.Math.Pow(2, 10 * (t -= 1)) * System.Math.Sin((t * d - s) * (2 * System.Math.PI) / p)) + b;
            return c * System.Math.Pow(2, -10 * (t -= 1)) * System.Math.Sin((t * d - s) * (2 * System.Math.PI) / p) * .5 + c + b;
        }

        private static double ExpoInOut(double t, double b, double c, double d)
        {
            // Ends are returned directly, for the same reason as in ExpoIn and ExpoOut.
            if (t == 0) return b;
            if (t == d) return b + c;
            if ((t /= d / 2) < 1) return c / 2 * System.Math.Pow(2, 10 * (t - 1)) + b;
            return c / 2 * (-System.Math.Pow(2, -10 * --t) + 2) + b;
        }

        #endregion

        #region Private Methods

        private static void Add(Transform transform, DPTweenMotionType motionType, DPTweenMotionSpace motionSpace,
            DPTweenMotionTransformType transformType, Vector3 target, float duration, DPTweenEaseType easeType, UnityAction onMotionFinished)
        {
            // Every motion except a shake takes this path. Get adds a runner to the object if it
            // has none.
            DPTweenMotionRunner.Get(transform).Enqueue(CreateMotion(motionType, motionSpace, transformType, target, duration, easeType, onMotionFinished));
        }

        private static DPTweenMotionParams CreateMotion(DPTweenMotionType motionType, DPTweenMotionSpace motionSpace,
            DPTweenMotionTransformType transformType, Vector3 target, float duration, DPTweenEaseType easeType, UnityAction onMotionFinished)
        {
            // Axis and magnitude are not set here and keep their default values unless a shake
            // call sets them.
            return new DPTweenMotionParams
            {
                motionType = motionType,
                motionSpace = motionSpace,
                transformType = transformType,
                targetVector = target,
                duration = duration,
                easeType = easeType,
                onMotionFinished = onMotionFinished
            };
        }

        #endregion
    }
}
