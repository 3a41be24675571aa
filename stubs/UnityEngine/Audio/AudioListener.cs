// Stand-in for the Unity engine: AudioListener. Keeps the master volume and pause; nothing is heard.
namespace UnityEngine
{
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }
}
