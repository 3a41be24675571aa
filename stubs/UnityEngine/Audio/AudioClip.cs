// Stand-in for the Unity engine: AudioClip, a sound of a given length; it holds no samples.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] private int m_Samples;
        [SerializeField] private int m_Frequency = 44100;
        [SerializeField] private int m_Channels = 1;

        public AudioClip()
        {
            name = "";
        }

        /// <summary>Makes a clip of the given sample count and rate (its length follows from them).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Channels = channels;
            clip.m_Frequency = frequency;
            return clip;
        }

        /// <summary>Length in seconds.</summary>
        public float length
        {
            get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
        }
    }
}
