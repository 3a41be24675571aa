// Stand-in for the Localytics analytics SDK. It sends nothing: it records the key, the session and
// the tagged events, so tests can read them back.
using System.Collections.Generic;

namespace LocalyticsUnity
{
    /// <summary>
    /// Records what the game tags with Localytics.
    /// </summary>
    public static class Localytics
    {
        /// <summary>One tagged event as the SDK was given it.</summary>
        public class TaggedEvent
        {
            public string name;
            public Dictionary<string, string> attributes;
        }

        private static readonly List<TaggedEvent> events = new List<TaggedEvent>();

        /// <summary>The integrated app key, or null.</summary>
        public static string AppKey { get; private set; }

        public static bool IsSessionOpen { get; private set; }

        public static void Integrate(string appKey)
        {
            AppKey = appKey ?? "";
        }

        public static void OpenSession()
        {
            IsSessionOpen = true;
        }

        public static void TagEvent(string eventName, Dictionary<string, string> attributes)
        {
            events.Add(new TaggedEvent
            {
                name = eventName,
                attributes = attributes == null ? null : new Dictionary<string, string>(attributes)
            });
        }

        /// <summary>Forgets the key, the session and every recorded event (for tests).</summary>
        public static void Reset()
        {
            events.Clear();
            AppKey = null;
            IsSessionOpen = false;
        }
    }
}
