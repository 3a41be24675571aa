// Stand-in for DOTween: the shortcut extensions on Transform (move, rotate, scale, jump, path, punch,
// shake, blendable moves) and the target-filtered control on any Component (DOKill, DOComplete...).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Tween shortcuts created straight from engine objects; each tween has the object as its target.</summary>
    public static class ShortcutExtensions
    {
        // --- helpers ---------------------------------------------------------------------

        private static TweenerCore<Vector3, Vector3, VectorOptions> Vector3Tween(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, object target, AxisConstraint axis = AxisConstraint.None, bool snapping = false)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.To(getter, setter, endValue, duration);
            t.plugOptions.axisConstraint = axis;
            t.plugOptions.snapping = snapping;
            t.target = target;
            return t;
        }

        private static TweenerCore<Quaternion, Vector3, QuaternionOptions> RotationTween(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration, RotateMode mode, object target)
        {
            TweenerCore<Quaternion, Vector3, QuaternionOptions> t = DOTween.To(getter, setter, endValue, duration);
            t.plugOptions.rotateMode = mode;
            t.target = target;
            return t;
        }

        private static ActionTweener NewActionTweener(float duration, object target)
        {
            ActionTweener t = DOTween.Register(new ActionTweener());
            t.duration = duration < 0f ? 0f : duration;
            t.target = target;
            return t;
        }

        private static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        // --- move ------------------------------------------------------------------------

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(() => target.position, x => target.position = x, endValue, duration, target, AxisConstraint.None, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(() => target.position, x => target.position = x, new Vector3(endValue, 0f, 0f), duration, target, AxisConstraint.X, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(() => target.position, x => target.position = x, new Vector3(0f, endValue, 0f), duration, target, AxisConstraint.Y, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(() => target.localPosition, x => target.localPosition = x, endValue, duration, target, AxisConstraint.None, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(() => target.localPosition, x => target.localPosition = x, new Vector3(endValue, 0f, 0f), duration, target, AxisConstraint.X, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(() => target.localPosition, x => target.localPosition = x, new Vector3(0f, endValue, 0f), duration, target, AxisConstraint.Y, snapping);
        }

        // --- rotate ----------------------------------------------------------------------

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return RotationTween(() => target.rotation, x => target.rotation = x, endValue, duration, mode, target);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return RotationTween(() => target.localRotation, x => target.localRotation = x, endValue, duration, mode, target);
        }

        // --- scale -----------------------------------------------------------------------

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3Tween(() => target.localScale, x => target.localScale = x, endValue, duration, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return Vector3Tween(() => target.localScale, x => target.localScale = x, new Vector3(endValue, endValue, endValue), duration, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
        {
            return Vector3Tween(() => target.localScale, x => target.localScale = x, new Vector3(endValue, 0f, 0f), duration, target, AxisConstraint.X);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return Vector3Tween(() => target.localScale, x => target.localScale = x, new Vector3(0f, endValue, 0f), duration, target, AxisConstraint.Y);
        }

        // --- jump ------------------------------------------------------------------------

        /// <summary>
        /// Moves to endValue in numJumps arcs of height jumpPower (parabolas above the straight line
        /// from start to end). Returns a sequence, as DOTween does.
        /// </summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, () => target.position, x => target.position = x, endValue, jumpPower, numJumps, duration, snapping);
        }

        private static Sequence Jump(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping)
        {
            if (numJumps < 1) numJumps = 1;
            Sequence s = DOTween.Sequence();
            ActionTweener jump = NewActionTweener(duration, target);
            jump.easeType = Ease.Linear;
            Vector3 start = Vector3.zero;
            Vector3 end = endValue;
            jump.startup = () =>
            {
                start = getter();
                end = s.isRelative ? start + endValue : endValue;
            };
            jump.apply = (e, loops) =>
            {
                Vector3 p = Vector3.LerpUnclamped(start, end, e);
                float jumps = Mathf.Clamp01(e) * numJumps;
                int index = Math.Min(numJumps - 1, (int)Math.Floor(jumps));
                float u = jumps - index;
                p.y += 4f * jumpPower * u * (1f - u);
                setter(Snap(p, snapping));
            };
            s.Append(jump);
            s.SetTarget(target).SetEase(DOTween.defaultEaseType);
            return s;
        }

        // --- path ------------------------------------------------------------------------

        /// <summary>Moves through the waypoints (straight lines or a Catmull-Rom curve), at constant speed along the path.</summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // gizmoColor is ignored by both DOPath and DOLocalPath in this stub. In DOTween it
            // sets the colour of the path gizmo drawn in the editor.
            return PathTween(target, () => target.position, x => target.position = x, path, duration, pathType, pathMode, resolution, false);
        }

        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return PathTween(target, () => target.localPosition, x => target.localPosition = x, path, duration, pathType, pathMode, resolution, true);
        }

        private static TweenerCore<Vector3, Path, PathOptions> PathTween(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3[] waypoints, float duration, PathType pathType, PathMode pathMode, int resolution, bool local)
        {
            Path path = new Path(pathType, waypoints ?? new Vector3[0], resolution);
            TweenerCore<Vector3, Path, PathOptions> t = DOTween.Register(new TweenerCore<Vector3, Path, PathOptions>(getter, setter, path, duration, new PathPlugin()));
            t.plugOptions.mode = pathMode;
            t.plugOptions.useLocalPosition = local;
            t.target = target;
            return t;
        }

        // --- punch and shake -------------------------------------------------------------

        /// <summary>Punches the position towards the given direction and back, vibrating and fading over the duration.</summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return Punch(target, () => target.localPosition, x => target.localPosition = Snap(x, snapping), punch, duration, vibrato, elasticity, (s, o) => s + o);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, () => target.localScale, x => target.localScale = x, punch, duration, vibrato, elasticity, (s, o) => s + o);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, () => target.localEulerAngles, x => target.localEulerAngles = x, punch, duration, vibrato, elasticity, (s, o) => s + o);
        }

        private static Tweener Punch(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity, Func<Vector3, Vector3, Vector3> combine)
        {
            ActionTweener t = NewActionTweener(duration, target);
            t.easeType = Ease.Linear;
            Vector3 start = Vector3.zero;
            float swings = Math.Max(1, vibrato);
            float elastic = Mathf.Clamp01(elasticity);
            t.startup = () => start = getter();
            t.apply = (e, loops) =>
            {
                if (e >= 1f)
                {
                    setter(start);
                    return;
                }
                float wave = (float)Math.Sin(Math.PI * swings * e);
                if (wave < 0f) wave *= elastic;
                setter(combine(start, punch * (wave * (1f - e))));
            };
            return t;
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return Shake(target, () => target.localPosition, x => target.localPosition = Snap(x, snapping), new Vector3(strength, strength, 0f), duration, vibrato, fadeOut);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return Shake(target, () => target.localPosition, x => target.localPosition = Snap(x, snapping), strength, duration, vibrato, fadeOut);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return Shake(target, () => target.localEulerAngles, x => target.localEulerAngles = x, strength, duration, vibrato, fadeOut);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return Shake(target, () => target.localScale, x => target.localScale = x, strength, duration, vibrato, fadeOut);
        }

        /// <summary>A deterministic shake: each axis oscillates vibrato times a second at its own phase, fading out if asked.</summary>
        private static Tweener Shake(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 strength, float duration, int vibrato, bool fadeOut)
        {
            // None of the DOShake methods passes randomness on, so that argument has no effect in
            // this stub. The offsets come from fixed sine waves, so every shake with the same
            // arguments moves the same way. DOTween picks a random direction for each shake, with
            // randomness limiting how far each new direction may turn from the last, so its shakes
            // differ from run to run.
            ActionTweener t = NewActionTweener(duration, target);
            t.easeType = Ease.Linear;
            Vector3 start = Vector3.zero;
            float cycles = Math.Max(1, vibrato) * Math.Max(duration, 0.0001f);
            t.startup = () => start = getter();
            t.apply = (e, loops) =>
            {
                if (e >= 1f)
                {
                    setter(start);
                    return;
                }
                float fade = fadeOut ? 1f - e : 1f;
                double a = 2 * Math.PI * cycles * e;
                Vector3 offset = new Vector3(
                    strength.x * (float)Math.Sin(a),
                    strength.y * (float)Math.Sin(a * 1.3 + 1.7),
                    strength.z * (float)Math.Sin(a * 0.7 + 0.9));
                setter(start + offset * fade);
            };
            return t;
        }

        // --- blendable -------------------------------------------------------------------

        /// <summary>Moves by the given amount, adding only its own change each update, so several blendable tweens add up.</summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            return Blendable(target, () => target.position, x => target.position = x, byValue, duration, snapping);
        }

        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            return Blendable(target, () => target.localPosition, x => target.localPosition = x, byValue, duration, snapping);
        }

        private static Tweener Blendable(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 byValue, float duration, bool snapping)
        {
            ActionTweener t = NewActionTweener(duration, target);
            Vector3 applied = Vector3.zero;
            t.startup = () => applied = Vector3.zero;
            t.apply = (e, loops) =>
            {
                Vector3 now = byValue * (e + loops);
                Vector3 delta = now - applied;
                applied = now;
                setter(Snap(getter() + delta, snapping));
            };
            return t;
        }

        // --- control by target -----------------------------------------------------------

        /// <summary>Kills the tweens whose target is this object (completing them first if asked); returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return DOTween.Complete(target, withCallbacks);
        }
    }
}
