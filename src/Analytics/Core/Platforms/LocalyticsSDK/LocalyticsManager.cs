/*
 * Forwards named events with string parameters to the Localytics SDK. Initialize runs its work
 * once, reading the key from DPBase runtime core data, logging it and, on Android or iPhone
 * players, integrating the SDK and opening a session. The two flags it sets then gate LogEvent:
 * the first decides whether anything happens, and the second decides whether the event goes past
 * the log to TagEvent.
 */
using System.Collections.Generic;
using DRATEREX.Analytics.Core.Utils;
using DRATEREX.Base;
using UnityEngine;

namespace DRATEREX.Analytics.Core.Platforms.LocalyticsSDK
{
    /// <summary>
    /// Sends events to Localytics. Events sent before Initialize are dropped; outside device builds
    /// they reach only the log.
    /// </summary>
    public class LocalyticsManager
    {
        private static readonly string CLASS_NAME = typeof(LocalyticsManager).Name;

        private bool _isInitialized;
        private bool _hasSDK;

        #region public

        public void Initialize()
        {
            // Repeat calls stop here, so Integrate and OpenSession run at most once per instance.
            if (_isInitialized)
            {
                return;
            }

            // Worked out once and kept; any other platform, the editor included, leaves it false.
            _hasSDK = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;

            string localyticsKey = DPBase.Instance.RuntimeCoreData.analyticsInformationData.keyLocalytics;
            DPAnalyticsLogger.Log(CLASS_NAME, string.Format("Starting Session with key: {0}", localyticsKey));
            if (_hasSDK)
            {
                LocalyticsUnity.Localytics.Integrate(localyticsKey);
                LocalyticsUnity.Localytics.OpenSession();
            }

            // Set on every platform, so LogEvent still writes its log line where the SDK is
            // absent.
            _isInitialized = true;
        }

        public void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            if (!_isInitialized) return;
            // Null or empty parameters give an empty string, so the log line ends after the event
            // name.
            string paramString = DPAnalyticsRuntimeUtils.DictionaryToString(parameters);
            DPAnalyticsLogger.Log(CLASS_NAME, string.Format("Logging Event: {0} {1}", eventName, paramString));
            if (!_hasSDK)
            {
                return;
            }
            // The same dictionary shown in the log goes to TagEvent unchanged.
            LocalyticsUnity.Localytics.TagEvent(eventName, parameters);
        }

        #endregion public
    }
}
