// Stand-in for the Unity engine: AnimationClip and AnimationEvent. A clip has a length, a loop setting and
// events; it carries no curves, so sampling changes nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        [SerializeField] private float m_Length = 1f;
        [SerializeField] private bool m_IsLooping;
        [SerializeField] private List<AnimationEvent> m_Events = new List<AnimationEvent>();

        public AnimationClip()
        {
            name = "";
        }

        /// <summary>The clip's length in seconds (set by whoever makes the clip: the host's assets).</summary>
        public float length
        {
            get { return m_Length; }
            set { m_Length = value; }
        }

        /// <summary>True for a clip that plays on until stopped.</summary>
        public bool isLooping
        {
            get { return m_IsLooping; }
            set { m_IsLooping = value; }
        }

        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set { m_Events = value == null ? new List<AnimationEvent>() : new List<AnimationEvent>(value); }
        }

        /// <summary>Puts the object into the pose at the given time; the stand-in's clips have no curves.</summary>
        public void SampleAnimation(GameObject go, float time)
        {
        }
    }

    /// <summary>A call made by a playing clip at its time: the named method on the animated object.</summary>
    [System.Serializable]
    public sealed class AnimationEvent
    {
        public string functionName = "";
        public float time;
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public SendMessageOptions messageOptions = SendMessageOptions.DontRequireReceiver;

        /// <summary>The value handed to the method: the first parameter that is set.</summary>
        internal object Argument
        {
            get
            {
                if (!string.IsNullOrEmpty(stringParameter)) return stringParameter;
                if (objectReferenceParameter != null) return objectReferenceParameter;
                if (floatParameter != 0f) return floatParameter;
                if (intParameter != 0) return intParameter;
                return null;
            }
        }
    }
}
