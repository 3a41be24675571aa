/*
 * Wraps a platform-specific Flurry backend behind one manager: Initialize picks the backend from
 * the runtime platform, starts a session with the key from DPBase runtime data and ties the
 * backend's debug logging to test mode. After that, the three event methods each write a line to
 * DPAnalyticsLogger and then forward to the backend if one exists. Calls made before Initialize
 * are dropped.
 */
using UnityEngine;

using System.Collections.Generic;

namespace DRATEREX.Analytics.Core.Platforms.FlurrySDK
{
    using DRATEREX.Analytics.Core.Utils;
    using DRATEREX.Base;
    using DRATEREX.Base.TestMode;

    public class FlurryManager
    {
        private IFlurryPlatform _flurryPlatform = null;

        private static readonly string CLASS_NAME = typeof(FlurryManager).Name;
        /// <summary>
        /// Static, so one successful Initialize counts for every FlurryManager instance, whereas
        /// _flurryPlatform belongs only to the instance that ran it.
        /// </summary>
        private static bool _isInitialized = false;

        #region public

        public void Initialize()
        {
            if (!_isInitialized)
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        _flurryPlatform = new FlurryIOSPlatform();
                        break;
                    case RuntimePlatform.Android:
                        _flurryPlatform = new FlurryAndroidPlatform();
                        break;
                    // On any other platform, such as the editor, no backend is made; the manager
                    // still initializes and logs events locally.
                    default:
                        break;
                }

                string flurryCode = DPBase.Instance.RuntimeCoreData.analyticsInformationData.keyFlurry;
                DPAnalyticsLogger.Log(CLASS_NAME, string.Format("Starting Session with key: {0}", flurryCode));
                if (_flurryPlatform != null)
                {
                    _flurryPlatform.StartSession(flurryCode);
                }

                DPBaseTestMode.Instance.OnTestModeToggled += DPBaseTestMode_Instance_OnTestModeToggled;
                // Applies the current test-mode state at once, since the handler otherwise runs
                // only on a later toggle.
                DPBaseTestMode_Instance_OnTestModeToggled(DPBaseTestMode.Instance.IsEnabled);

                // Set last, so repeated Initialize calls do nothing and the event methods start
                // forwarding only after setup.
                _isInitialized = true;
            }
        }

        private void DPBaseTestMode_Instance_OnTestModeToggled(bool isEnabled)
        {
            DPAnalyticsLogger.Log(CLASS_NAME, "Toggling logging to: " + isEnabled);
            if (_flurryPlatform == null)
            {
                return;
            }
            _flurryPlatform.SetDebugLogEnabled(isEnabled);
        }

        public void LogEvent(string eventName, Dictionary<string, string> parameters = null)
        {
            if (!_isInitialized) return;
            // Logged before the null check so events still appear in the log when there is no
            // backend.
            LogMessage("Logging Event", eventName, parameters);
            if (_flurryPlatform == null)
            {
                return;
            }
            _flurryPlatform.LogEvent(eventName, parameters);
        }

        public void StartTimedEvent(string eventName, Dictionary<string, string> parameters = null)
        {
            if (!_isInitialized) return;
            LogMessage("Starting Timed Event", eventName, parameters);
            if (_flurryPlatform == null)
            {
                return;
            }
            _flurryPlatform.StartTimedEvent(eventName, parameters);
        }

        public void StopTimedEvent(string eventName, Dictionary<string, string> parameters = null)
        {
            if (!_isInitialized) return;
            LogMessage("Stopping Timed Event", eventName, parameters);
            if (_flurryPlatform == null)
            {
                return;
            }
            _flurryPlatform.StopTimedEvent(eventName, parameters);
        }

        #endregion public

        #region private

        private void LogMessage(string message, string eventName, Dictionary<string, string> parameters = null)
        {
            // Builds text for the log line; the backend receives the dictionary itself, not this
            // string.
            string paramString = DPAnalyticsRuntimeUtils.DictionaryToString(parameters);
            DPAnalyticsLogger.Log(CLASS_NAME, string.Format("{0}: {1} {2}", message, eventName, !string.IsNullOrEmpty(paramString) ? paramString : string.Empty));
        }

        #endregion private
    }
}
