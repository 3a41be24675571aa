// Stand-in for DOTween: the path of DOPath/DOLocalPath (linear or Catmull-Rom through the waypoints,
// walked at constant speed) and its plugin.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    /// <summary>A path through waypoints; the tween's start position is prepended when the tween starts.</summary>
    public class Path
    {
        public PathType type;
        public int subdivisionsXSegment;
        public Vector3[] wps;
        public float length;

        private Vector3[] points = new Vector3[0];
        private float[] cumulative = new float[0];

        public Path(PathType type, Vector3[] waypoints, int subdivisionsXSegment)
        {
            this.type = type;
            this.subdivisionsXSegment = Math.Max(1, subdivisionsXSegment);
            wps = (Vector3[])waypoints.Clone();
        }

        /// <summary>Builds the sampled path from the start position through the waypoints.</summary>
        internal void Build(Vector3 start)
        {
            List<Vector3> controls = new List<Vector3> { start };
            controls.AddRange(wps);
            List<Vector3> samples = new List<Vector3> { start };
            for (int i = 0; i < controls.Count - 1; i++)
            {
                if (type == PathType.Linear)
                {
                    samples.Add(controls[i + 1]);
                    continue;
                }
                Vector3 p0 = controls[Math.Max(0, i - 1)];
                Vector3 p1 = controls[i];
                Vector3 p2 = controls[i + 1];
                Vector3 p3 = controls[Math.Min(controls.Count - 1, i + 2)];
                int steps = Math.Max(subdivisionsXSegment, 4) * 2;
                for (int s = 1; s <= steps; s++) samples.Add(CatmullRom(p0, p1, p2, p3, (float)s / steps));
            }
            points = samples.ToArray();
            cumulative = new float[points.Length];
            length = 0f;
            for (int i = 1; i < points.Length; i++)
            {
                length += Vector3.Distance(points[i - 1], points[i]);
                cumulative[i] = length;
            }
        }

        private static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
        {
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        /// <summary>The point at the given 0..1 fraction of the path's length.</summary>
        public Vector3 GetPoint(float perc)
        {
            if (points.Length == 0) return Vector3.zero;
            if (points.Length == 1 || length <= 0f) return points[points.Length - 1];
            float d = Mathf.Clamp01(perc) * length;
            for (int i = 1; i < points.Length; i++)
            {
                if (cumulative[i] >= d)
                {
                    float seg = cumulative[i] - cumulative[i - 1];
                    float k = seg > 0f ? (d - cumulative[i - 1]) / seg : 1f;
                    return Vector3.Lerp(points[i - 1], points[i], k);
                }
            }
            return points[points.Length - 1];
        }
    }
}

namespace DG.Tweening.Core.Plugins
{
    internal sealed class PathPlugin : TweenPlugin<Vector3, DG.Tweening.Plugins.Core.PathCore.Path, PathOptions>
    {
        public override DG.Tweening.Plugins.Core.PathCore.Path ConvertToStartValue(TweenerCore<Vector3, DG.Tweening.Plugins.Core.PathCore.Path, PathOptions> t, Vector3 value)
        {
            return t.endValue;
        }

        public override DG.Tweening.Plugins.Core.PathCore.Path Add(DG.Tweening.Plugins.Core.PathCore.Path a, DG.Tweening.Plugins.Core.PathCore.Path b)
        {
            return b;
        }

        public override void SetRelativeEndValue(TweenerCore<Vector3, DG.Tweening.Plugins.Core.PathCore.Path, PathOptions> t)
        {
            Vector3 start = t.getter();
            for (int i = 0; i < t.endValue.wps.Length; i++) t.endValue.wps[i] += start;
        }

        public override void SetChangeValue(TweenerCore<Vector3, DG.Tweening.Plugins.Core.PathCore.Path, PathOptions> t)
        {
            t.endValue.Build(t.getter());
            t.changeValue = t.endValue;
        }

        public override float GetLength(TweenerCore<Vector3, DG.Tweening.Plugins.Core.PathCore.Path, PathOptions> t)
        {
            return t.endValue.length;
        }

        public override void Apply(TweenerCore<Vector3, DG.Tweening.Plugins.Core.PathCore.Path, PathOptions> t, float eased, int incrementalLoops)
        {
            // Only the position is written. The PathOptions mode and isClosedPath are never read
            // here or in Build, so unlike DOTween a closed path does not return to its start, and
            // the target is not turned to face along the path.
            t.setter(t.endValue.GetPoint(eased));
        }
    }
}
