// Stand-in for the Unity engine: Gradient.
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient : IEquatable<Gradient>
    {
        private GradientColorKey[] m_ColorKeys;
        private GradientAlphaKey[] m_AlphaKeys;

        public Gradient()
        {
            m_ColorKeys = new[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
            m_AlphaKeys = new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        }

        public GradientColorKey[] colorKeys
        {
            get => (GradientColorKey[])m_ColorKeys.Clone();
            set
            {
                GradientColorKey[] keys = value != null ? (GradientColorKey[])value.Clone() : new GradientColorKey[0];
                Array.Sort(keys, (a, b) => a.time.CompareTo(b.time));
                m_ColorKeys = keys;
            }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get => (GradientAlphaKey[])m_AlphaKeys.Clone();
            set
            {
                GradientAlphaKey[] keys = value != null ? (GradientAlphaKey[])value.Clone() : new GradientAlphaKey[0];
                Array.Sort(keys, (a, b) => a.time.CompareTo(b.time));
                m_AlphaKeys = keys;
            }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            time = Mathf.Clamp01(time);
            Color c = EvaluateColor(time);
            c.a = EvaluateAlpha(time);
            return c;
        }

        private Color EvaluateColor(float time)
        {
            GradientColorKey[] keys = m_ColorKeys;
            if (keys.Length == 0) return Color.white;
            if (time <= keys[0].time) return keys[0].color;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    float span = keys[i].time - keys[i - 1].time;
                    float t = span > 0f ? (time - keys[i - 1].time) / span : 1f;
                    return Color.LerpUnclamped(keys[i - 1].color, keys[i].color, t);
                }
            }
            return keys[keys.Length - 1].color;
        }

        private float EvaluateAlpha(float time)
        {
            GradientAlphaKey[] keys = m_AlphaKeys;
            if (keys.Length == 0) return 1f;
            if (time <= keys[0].time) return keys[0].alpha;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    float span = keys[i].time - keys[i - 1].time;
                    float t = span > 0f ? (time - keys[i - 1].time) / span : 1f;
                    return keys[i - 1].alpha + (keys[i].alpha - keys[i - 1].alpha) * t;
                }
            }
            return keys[keys.Length - 1].alpha;
        }

        public override bool Equals(object o) => o is Gradient g && Equals(g);

        public bool Equals(Gradient other)
        {
            if (ReferenceEquals(other, null)) return false;
            if (ReferenceEquals(this, other)) return true;
            if (m_ColorKeys.Length != other.m_ColorKeys.Length || m_AlphaKeys.Length != other.m_AlphaKeys.Length) return false;
            for (int i = 0; i < m_ColorKeys.Length; i++)
                if (m_ColorKeys[i].time != other.m_ColorKeys[i].time || !m_ColorKeys[i].color.Equals(other.m_ColorKeys[i].color)) return false;
            for (int i = 0; i < m_AlphaKeys.Length; i++)
                if (m_AlphaKeys[i].time != other.m_AlphaKeys[i].time || m_AlphaKeys[i].alpha != other.m_AlphaKeys[i].alpha) return false;
            return true;
        }

        public override int GetHashCode() => m_ColorKeys.Length ^ (m_AlphaKeys.Length << 8);
    }
}
