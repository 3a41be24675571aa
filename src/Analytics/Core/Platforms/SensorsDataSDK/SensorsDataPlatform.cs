using SensorsAnalytics;

namespace DRATEREX.Analytics.Core.Platforms.SensorsDataSDK
{
    /// <summary>
    /// Passes each call straight to the Sensors Data SDK.
    /// </summary>
    public class SensorsDataPlatform : ISensorsDataPlatform
    {
        #region ISensorsDataPlatform implementation

        public void Initialize(string appName, string platform, string serverURL, bool enableDebugging)
        {
            SensorsDataAPI.StartWithConfig(serverURL, enableDebugging);
            // Every event carries the app and the store platform, so one project can hold many
            // games.
            SensorsDataAPI.RegisterSuperProperties("{\"AppName\":\"" + appName + "\",\"Platform\":\"" + platform + "\"}");
        }

        public void LogEvent(string eventName, string parametersJSON = null)
        {
            SensorsDataAPI.Track(eventName, parametersJSON);
        }

        public void StartTimeTrackingEvent(string eventName)
        {
            SensorsDataAPI.TrackTimerStart(eventName);
        }

        public void StopTimeTrackingEvent(string eventName, string parametersJSON = null)
        {
            SensorsDataAPI.TrackTimerEnd(eventName, parametersJSON);
        }

        #endregion ISensorsDataPlatform implementation
    }
}
