/*
 * Satisfies the Flurry platform interface for iOS with empty methods, so when FlurryManager picks
 * it on iPhone, sessions, debug logging and events are accepted but nothing reaches any SDK.
 */
using System.Collections.Generic;

namespace DRATEREX.Analytics.Core.Platforms.FlurrySDK
{
    public class FlurryIOSPlatform : IFlurryPlatform
    {
        public FlurryIOSPlatform()
        {
        }

        #region FlurryPlatform implementation

        /// <summary>
        /// The key and all later arguments are discarded.
        /// </summary>
        public void StartSession(string flurryKey)
        {
        }

        public void SetDebugLogEnabled(bool isEnabled)
        {
        }

        public void LogEvent(string eventName, Dictionary<string, string> parameters = null)
        {
        }

        public void StartTimedEvent(string eventName, Dictionary<string, string> parameters = null)
        {
        }

        public void StopTimedEvent(string eventName, Dictionary<string, string> parameters = null)
        {
        }

        #endregion FlurryPlatform implementation
    }
}
