// Stand-in for the Sensors Data analytics SDK. It sends nothing: it records the configuration and the
// events it is given, so tests can read them back.
using System.Collections.Generic;

namespace SensorsAnalytics
{
    /// <summary>
    /// Records what the game tracks with Sensors Data.
    /// </summary>
    public static class SensorsDataAPI
    {
        /// <summary>One tracked event as the SDK was given it.</summary>
        public class TrackedEvent
        {
            public string name;
            public string propertiesJSON;
            public bool timerStart;
            public bool timerEnd;
        }

        private static readonly List<TrackedEvent> events = new List<TrackedEvent>();

        /// <summary>The server of the started SDK, or null while not started.</summary>
        public static string ServerURL { get; private set; }

        public static bool IsStarted { get { return ServerURL != null; } }

        public static bool IsDebugMode { get; private set; }

        /// <summary>Properties added to every event (JSON object text).</summary>
        public static string SuperProperties { get; private set; }

        public static void StartWithConfig(string serverURL, bool debugMode)
        {
            ServerURL = serverURL ?? "";
            IsDebugMode = debugMode;
        }

        public static void RegisterSuperProperties(string propertiesJSON)
        {
            SuperProperties = propertiesJSON;
        }

        public static void Track(string eventName, string propertiesJSON)
        {
            events.Add(new TrackedEvent { name = eventName, propertiesJSON = propertiesJSON });
        }

        public static void TrackTimerStart(string eventName)
        {
            events.Add(new TrackedEvent { name = eventName, timerStart = true });
        }

        public static void TrackTimerEnd(string eventName, string propertiesJSON)
        {
            events.Add(new TrackedEvent { name = eventName, propertiesJSON = propertiesJSON, timerEnd = true });
        }

        /// <summary>Forgets the configuration and every recorded event (for tests).</summary>
        public static void Reset()
        {
            events.Clear();
            ServerURL = null;
            IsDebugMode = false;
            SuperProperties = null;
        }
    }
}
