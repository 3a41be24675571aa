// Stand-in for DOTween: TweenerCore (getter/setter value tweens) and the value plugins for float, Vector2,
// Vector3, Color and rotations.
using System;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>A tweener driving a value through a getter and a setter.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct, IPlugOptions
    {
        public T2 startValue;
        public T2 endValue;
        public T2 changeValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;

        internal readonly Plugins.TweenPlugin<T1, T2, TPlugOptions> plugin;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Plugins.TweenPlugin<T1, T2, TPlugOptions> plugin)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration < 0f ? 0f : duration;
            this.plugin = plugin;
        }

        internal override void Startup()
        {
            if (isFrom) return;
            startValue = plugin.ConvertToStartValue(this, getter());
            if (isRelative) plugin.SetRelativeEndValue(this);
            plugin.SetChangeValue(this);
            if (isSpeedBased)
            {
                float speed = duration;
                duration = speed > 0f ? plugin.GetLength(this) / speed : 0f;
            }
        }

        internal override void ApplyValue(float eased, int incrementalLoops)
        {
            plugin.Apply(this, eased, incrementalLoops);
        }

        internal override void SetFrom(bool relative)
        {
            T2 current = plugin.ConvertToStartValue(this, getter());
            T2 from = relative ? plugin.Add(current, endValue) : endValue;
            startValue = from;
            endValue = current;
            isRelative = false;
            isFrom = true;
            plugin.SetChangeValue(this);
            startupDone = true;
            plugin.Apply(this, 0f, 0);
        }
    }
}

namespace DG.Tweening.Core.Plugins
{
    /// <summary>Computes and applies the values of one kind of TweenerCore.</summary>
    internal abstract class TweenPlugin<T1, T2, TOptions> where TOptions : struct, IPlugOptions
    {
        public abstract T2 ConvertToStartValue(TweenerCore<T1, T2, TOptions> t, T1 value);

        public abstract T2 Add(T2 a, T2 b);

        public virtual void SetRelativeEndValue(TweenerCore<T1, T2, TOptions> t)
        {
            t.endValue = Add(t.startValue, t.endValue);
        }

        public abstract void SetChangeValue(TweenerCore<T1, T2, TOptions> t);

        public abstract void Apply(TweenerCore<T1, T2, TOptions> t, float eased, int incrementalLoops);

        public virtual float GetLength(TweenerCore<T1, T2, TOptions> t)
        {
            return 1f;
        }
    }

    internal sealed class FloatPlugin : TweenPlugin<float, float, FloatOptions>
    {
        public override float ConvertToStartValue(TweenerCore<float, float, FloatOptions> t, float value) { return value; }

        public override float Add(float a, float b) { return a + b; }

        public override void SetChangeValue(TweenerCore<float, float, FloatOptions> t) { t.changeValue = t.endValue - t.startValue; }

        public override float GetLength(TweenerCore<float, float, FloatOptions> t) { return Math.Abs(t.changeValue); }

        public override void Apply(TweenerCore<float, float, FloatOptions> t, float eased, int incrementalLoops)
        {
            float v = t.startValue + t.changeValue * (eased + incrementalLoops);
            if (t.plugOptions.snapping) v = (float)Math.Round(v);
            t.setter(v);
        }
    }

    internal sealed class Vector2Plugin : TweenPlugin<Vector2, Vector2, VectorOptions>
    {
        public override Vector2 ConvertToStartValue(TweenerCore<Vector2, Vector2, VectorOptions> t, Vector2 value) { return value; }

        public override Vector2 Add(Vector2 a, Vector2 b) { return a + b; }

        public override void SetChangeValue(TweenerCore<Vector2, Vector2, VectorOptions> t) { t.changeValue = t.endValue - t.startValue; }

        public override float GetLength(TweenerCore<Vector2, Vector2, VectorOptions> t) { return t.changeValue.magnitude; }

        public override void Apply(TweenerCore<Vector2, Vector2, VectorOptions> t, float eased, int incrementalLoops)
        {
            Vector2 v = t.startValue + t.changeValue * (eased + incrementalLoops);
            if (t.plugOptions.snapping) v = new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y));
            AxisConstraint axis = t.plugOptions.axisConstraint;
            if (axis != AxisConstraint.None)
            {
                Vector2 current = t.getter();
                if (axis == AxisConstraint.X) current.x = v.x;
                else if (axis == AxisConstraint.Y) current.y = v.y;
                v = current;
            }
            t.setter(v);
        }
    }

    internal sealed class Vector3Plugin : TweenPlugin<Vector3, Vector3, VectorOptions>
    {
        public override Vector3 ConvertToStartValue(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 value) { return value; }

        public override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }

        public override void SetChangeValue(TweenerCore<Vector3, Vector3, VectorOptions> t) { t.changeValue = t.endValue - t.startValue; }

        public override float GetLength(TweenerCore<Vector3, Vector3, VectorOptions> t) { return t.changeValue.magnitude; }

        public override void Apply(TweenerCore<Vector3, Vector3, VectorOptions> t, float eased, int incrementalLoops)
        {
            Vector3 v = t.startValue + t.changeValue * (eased + incrementalLoops);
            if (t.plugOptions.snapping) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
            AxisConstraint axis = t.plugOptions.axisConstraint;
            if (axis != AxisConstraint.None)
            {
                Vector3 current = t.getter();
                if (axis == AxisConstraint.X) current.x = v.x;
                else if (axis == AxisConstraint.Y) current.y = v.y;
                else if (axis == AxisConstraint.Z) current.z = v.z;
                v = current;
            }
            t.setter(v);
        }
    }

    internal sealed class ColorPlugin : TweenPlugin<Color, Color, ColorOptions>
    {
        public override Color ConvertToStartValue(TweenerCore<Color, Color, ColorOptions> t, Color value) { return value; }

        public override Color Add(Color a, Color b) { return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a); }

        public override void SetChangeValue(TweenerCore<Color, Color, ColorOptions> t)
        {
            Color s = t.startValue;
            Color e = t.endValue;
            t.changeValue = new Color(e.r - s.r, e.g - s.g, e.b - s.b, e.a - s.a);
        }

        public override void Apply(TweenerCore<Color, Color, ColorOptions> t, float eased, int incrementalLoops)
        {
            float k = eased + incrementalLoops;
            Color s = t.startValue;
            Color c = t.changeValue;
            if (t.plugOptions.alphaOnly)
            {
                Color current = t.getter();
                current.a = s.a + c.a * k;
                t.setter(current);
                return;
            }
            t.setter(new Color(s.r + c.r * k, s.g + c.g * k, s.b + c.b * k, s.a + c.a * k));
        }
    }

    /// <summary>Rotations: euler angles are tweened per the rotate mode and written as a quaternion.</summary>
    internal sealed class QuaternionPlugin : TweenPlugin<Quaternion, Vector3, QuaternionOptions>
    {
        private Quaternion startRotation;

        public override Vector3 ConvertToStartValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, Quaternion value)
        {
            startRotation = value;
            return value.eulerAngles;
        }

        public override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }

        public override void SetRelativeEndValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t)
        {
            RotateMode mode = t.plugOptions.rotateMode;
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) return;
            t.endValue = t.startValue + t.endValue;
        }

        public override void SetChangeValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t)
        {
            Vector3 s = t.startValue;
            Vector3 e = t.endValue;
            switch (t.plugOptions.rotateMode)
            {
                case RotateMode.WorldAxisAdd:
                case RotateMode.LocalAxisAdd:
                    t.changeValue = e;
                    break;
                case RotateMode.FastBeyond360:
                    t.changeValue = e - s;
                    break;
                default:
                    t.changeValue = new Vector3(Mathf.DeltaAngle(s.x, e.x), Mathf.DeltaAngle(s.y, e.y), Mathf.DeltaAngle(s.z, e.z));
                    break;
            }
        }

        public override float GetLength(TweenerCore<Quaternion, Vector3, QuaternionOptions> t) { return t.changeValue.magnitude; }

        public override void Apply(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, float eased, int incrementalLoops)
        {
            Vector3 delta = t.changeValue * (eased + incrementalLoops);
            switch (t.plugOptions.rotateMode)
            {
                case RotateMode.WorldAxisAdd:
                    t.setter(Quaternion.Euler(delta) * startRotation);
                    break;
                case RotateMode.LocalAxisAdd:
                    t.setter(startRotation * Quaternion.Euler(delta));
                    break;
                default:
                    t.setter(Quaternion.Euler(t.startValue + delta));
                    break;
            }
        }
    }
}
