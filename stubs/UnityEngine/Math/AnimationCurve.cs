// Stand-in for the Unity engine: AnimationCurve.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve : IEquatable<AnimationCurve>
    {
        private List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            if (keys != null) SetKeys(keys);
        }

        private void SetKeys(Keyframe[] keys)
        {
            m_Keys = new List<Keyframe>(keys);
            m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
        }

        public float Evaluate(float time)
        {
            int count = m_Keys.Count;
            if (count == 0) return 0f;
            if (count == 1) return m_Keys[0].value;

            Keyframe first = m_Keys[0];
            Keyframe last = m_Keys[count - 1];
            // A time outside the keys gives the end key's value, as with Unity's default clamping,
            // but this stub has no preWrapMode or postWrapMode, so Unity's looping or ping-pong
            // wrap cannot be chosen.
            if (time <= first.time) return first.value;
            if (time >= last.time) return last.value;

            int hi = 1;
            while (hi < count - 1 && m_Keys[hi].time < time) hi++;
            Keyframe k0 = m_Keys[hi - 1];
            Keyframe k1 = m_Keys[hi];

            float dt = k1.time - k0.time;
            if (dt <= 0f) return k1.value;
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) return k0.value;

            float t = (time - k0.time) / dt;
            float m0 = k0.outTangent * dt;
            float m1 = k1.inTangent * dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * k0.value + h10 * m0 + h01 * k1.value + h11 * m1;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(
                new Keyframe(timeStart, valueStart, 0f, tangent),
                new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public override bool Equals(object o) => o is AnimationCurve c && Equals(c);

        public bool Equals(AnimationCurve other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            if (m_Keys.Count != other.m_Keys.Count) return false;
            for (int i = 0; i < m_Keys.Count; i++)
            {
                Keyframe a = m_Keys[i], b = other.m_Keys[i];
                if (a.time != b.time || a.value != b.value || a.inTangent != b.inTangent || a.outTangent != b.outTangent) return false;
            }
            return true;
        }

        public override int GetHashCode() => m_Keys.Count.GetHashCode();
    }
}
