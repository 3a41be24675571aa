// Stand-in for the Unity engine: Time, advanced by a fixed step each frame of the player loop.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        private static float scaledTime;
        private static float unscaled;
        private static float scale = 1f;
        private static int frames;
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        internal static void ResetClock()
        {
            scaledTime = 0f;
            unscaled = 0f;
            scale = 1f;
            frames = 0;
        }

        internal static void Advance(float step)
        {
            unscaled += step;
            scaledTime += step * scale;
            frames++;
        }

        public static float time { get { return scaledTime; } }
        public static float deltaTime { get { return Engine.FrameStep * scale; } }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float unscaledTime { get { return unscaled; } }
        public static float unscaledDeltaTime { get { return Engine.FrameStep; } }
        public static int frameCount { get { return frames; } }

        /// <summary>Follows the player loop's clock, so that waits in real time pass with the frames.</summary>
        public static float realtimeSinceStartup { get { return unscaled; } }
    }
}
