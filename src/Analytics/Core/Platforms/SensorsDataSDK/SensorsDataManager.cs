/*
 * Wraps an ISensorsDataPlatform behind an initialization flag. Initialize picks the platform
 * object by runtime platform, chooses the debug or production server URL from test mode, and
 * starts the platform with the app name and build platform. The event and timer methods then turn
 * their properties into JSON with DictionaryToJSON, write one log line through LogMessage, and
 * forward to the platform only when one was created. Calls made before Initialize leave no trace,
 * not even in the log.
 */
using System.Collections.Generic;
using DRATEREX.Analytics.Core.Utils;
using DRATEREX.Base;
using DRATEREX.Base.TestMode;
using UnityEngine;

namespace DRATEREX.Analytics.Core.Platforms.SensorsDataSDK
{
    /// <summary>
    /// Sends events to Sensors Data. It is started by DPAnalytics only for players in China; until
    /// then every call is dropped. Parameters reach the platform as one JSON object.
    /// </summary>
    public class SensorsDataManager
    {
        private static readonly string CLASS_NAME = typeof(SensorsDataManager).Name;

        /// <summary>
        /// Stays null on any platform but Android and iPhone; each event method tests this null to
        /// skip the SDK call after logging.
        /// </summary>
        private ISensorsDataPlatform _sensorsDataPlatform;
        private bool _isInitialized;

        #region public

        public void Initialize()
        {
            // Repeat calls return here, so the platform is created and started at most once.
            if (_isInitialized)
            {
                return;
            }

            // As for Flurry, only device builds get the SDK; elsewhere events reach the log only.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:
                    _sensorsDataPlatform = new SensorsDataPlatform();
                    break;
                default:
                    break;
            }

            DPBaseRuntimeCoreData runtimeCoreData = DPBase.Instance.RuntimeCoreData;
            AnalyticsInformationData analyticsInformation = runtimeCoreData.analyticsInformationData;
            // Test mode sends to the debug project, so test events stay out of the production data.
            bool isDebugging = DPBaseTestMode.Instance.IsEnabled;
            // With test mode on, for example, sensorsDataDebugServerURL is chosen and the same
            // true value is passed on as the platform's debugging switch.
            string serverURL = isDebugging ? analyticsInformation.sensorsDataDebugServerURL : analyticsInformation.sensorsDataProductionServerURL;

            DPAnalyticsLogger.Log(CLASS_NAME, string.Format("Starting with app {0} at {1} (debug {2})", analyticsInformation.sensorsDataAppName, serverURL, isDebugging));
            if (_sensorsDataPlatform != null)
            {
                // The platform string comes from the build information, not from
                // Application.platform, so it is whatever the build data holds.
                _sensorsDataPlatform.Initialize(analyticsInformation.sensorsDataAppName, runtimeCoreData.buildInformationData.platform, serverURL, isDebugging);
            }

            // Set even without a platform object, so later calls still reach the log.
            _isInitialized = true;
        }

        public void LogEvent(string eventName)
        {
            // Null properties make DictionaryToJSON return null, so the platform gets null JSON
            // and the log line shows only the event name.
            LogEvent(eventName, (Dictionary<string, object>)null);
        }

        public void LogEvent(string eventName, Dictionary<string, object> properties)
        {
            if (!_isInitialized) return;
            // Object values let callers send numbers, booleans and lists that come out as JSON
            // types, for example {"score":12,"won":true}.
            string json = DPAnalyticsRuntimeUtils.DictionaryToJSON(properties);
            LogMessage("Logging Event", eventName, json);
            if (_sensorsDataPlatform == null)
            {
                return;
            }
            _sensorsDataPlatform.LogEvent(eventName, json);
        }

        public void StartTimedEvent(string eventName)
        {
            if (!_isInitialized) return;
            // A timer start carries no properties; they can only be attached when the timer stops.
            LogMessage("Starting Timed Event", eventName, null);
            if (_sensorsDataPlatform == null)
            {
                return;
            }
            _sensorsDataPlatform.StartTimeTrackingEvent(eventName);
        }

        /// <summary>
        /// Property values here are strings, so each one becomes a JSON string: a level of 3 is
        /// sent as {"level":"3"}, not {"level":3}.
        /// </summary>
        public void StopTimedEvent(string eventName, Dictionary<string, string> properties = null)
        {
            if (!_isInitialized) return;
            string json = DPAnalyticsRuntimeUtils.DictionaryToJSON(properties);
            LogMessage("Stopping Timed Event", eventName, json);
            if (_sensorsDataPlatform == null)
            {
                return;
            }
            _sensorsDataPlatform.StopTimeTrackingEvent(eventName, json);
        }

        #endregion public

        #region private

        private void LogMessage(string message, string eventName, string json)
        {
            // Null JSON is replaced by an empty string, so the line reads for example "Starting
            // Timed Event: name " with nothing after the name.
            DPAnalyticsLogger.Log(CLASS_NAME, string.Format("{0}: {1} {2}", message, eventName, json ?? string.Empty));
        }

        #endregion private
    }
}
