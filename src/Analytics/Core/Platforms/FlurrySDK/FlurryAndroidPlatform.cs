/*
 * Forwards each analytics call to the Prime31 FlurryAnalytics plugin, choosing the plugin overload
 * by whether a parameter dictionary was given; FlurryManager creates this class when running on
 * Android.
 */
using System.Collections.Generic;

namespace DRATEREX.Analytics.Core.Platforms.FlurrySDK
{
    public class FlurryAndroidPlatform : IFlurryPlatform
    {
        public FlurryAndroidPlatform()
        {
        }

        #region FlurryPlatform implementation

        public void StartSession(string flurryKey)
        {
            Prime31.FlurryAnalytics.startSession(flurryKey, false);
        }

        public void SetDebugLogEnabled(bool isEnabled)
        {
            Prime31.FlurryAnalytics.setLogEnabled(isEnabled);
        }

        public void LogEvent(string eventName, Dictionary<string, string> parameters = null)
        {
            // A null dictionary selects the overload without parameters instead of passing null
            // through.
            if (parameters == null)
                Prime31.FlurryAnalytics.logEvent(eventName);
            else
                Prime31.FlurryAnalytics.logEvent(eventName, parameters);
        }

        public void StartTimedEvent(string eventName, Dictionary<string, string> parameters = null)
        {
            // Same calls as LogEvent except for the trailing true, which is what marks this as the
            // start of a timed event.
            if (parameters == null)
                Prime31.FlurryAnalytics.logEvent(eventName, true);
            else
                Prime31.FlurryAnalytics.logEvent(eventName, parameters, true);
        }

        public void StopTimedEvent(string eventName, Dictionary<string, string> parameters = null)
        {
            // Ends the timed event with the same name; parameters given here go to the end call.
            if (parameters == null)
                Prime31.FlurryAnalytics.endTimedEvent(eventName);
            else
                Prime31.FlurryAnalytics.endTimedEvent(eventName, parameters);
        }

        #endregion FlurryPlatform implementation
    }
}
