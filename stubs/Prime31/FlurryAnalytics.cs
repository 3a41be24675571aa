// Stand-in for the Prime31 Flurry Analytics plugin (Android side). It sends nothing: it records the
// session and the events it is given, so tests can read them back.
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    /// <summary>
    /// Records what the game logs to Flurry. A timed event stays open until endTimedEvent with
    /// the same name.
    /// </summary>
    public static class FlurryAnalytics
    {
        /// <summary>One event as the plugin was given it.</summary>
        public class LoggedEvent
        {
            public string name;
            public Dictionary<string, string> parameters;
            public bool timed;
            public bool ended;
        }

        private static readonly List<LoggedEvent> events = new List<LoggedEvent>();
        private static readonly List<string> openTimedEvents = new List<string>();

        /// <summary>The API key of the started session, or null while none is started.</summary>
        public static string SessionKey { get; private set; }

        public static bool IsSessionStarted { get { return SessionKey != null; } }

        public static bool IsLogEnabled { get; private set; }

        /// <summary>Every logEvent and endTimedEvent call, in order.</summary>
        public static IList<LoggedEvent> Events { get { return events.AsReadOnly(); } }

        public static void startSession(string apiKey, bool enableCrashReporting)
        {
            SessionKey = apiKey ?? "";
            Log("session started");
        }

        public static void setLogEnabled(bool enabled)
        {
            IsLogEnabled = enabled;
        }

        public static void logEvent(string eventName)
        {
            Record(eventName, null, false, false);
        }

        public static void logEvent(string eventName, bool isTimed)
        {
            Record(eventName, null, isTimed, false);
        }

        public static void logEvent(string eventName, Dictionary<string, string> parameters)
        {
            Record(eventName, parameters, false, false);
        }

        public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
        {
            Record(eventName, parameters, isTimed, false);
        }

        public static void endTimedEvent(string eventName)
        {
            Record(eventName, null, true, true);
        }

        public static void endTimedEvent(string eventName, Dictionary<string, string> parameters)
        {
            Record(eventName, parameters, true, true);
        }

        /// <summary>Forgets the session and every recorded event (for tests).</summary>
        public static void Reset()
        {
            SessionKey = null;
            IsLogEnabled = false;
            events.Clear();
            openTimedEvents.Clear();
        }

        private static void Record(string eventName, Dictionary<string, string> parameters, bool timed, bool ended)
        {
            LoggedEvent e = new LoggedEvent
            {
                name = eventName,
                parameters = parameters == null ? null : new Dictionary<string, string>(parameters),
                timed = timed,
                ended = ended
            };
            events.Add(e);
            if (timed && !ended) openTimedEvents.Add(eventName);
            if (ended) openTimedEvents.Remove(eventName);
            Log((ended ? "end timed event " : timed ? "timed event " : "event ") + eventName);
        }

        private static void Log(string text)
        {
            if (IsLogEnabled) Debug.Log("[Flurry stand-in] " + text);
        }
    }
}
