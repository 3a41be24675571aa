/*
 * Declares an analytics backend contract that passes event parameters as one JSON string, and that
 * also supports timed tracking of events.
 */
namespace DRATEREX.Analytics.Core.Platforms.SensorsDataSDK
{
	public interface ISensorsDataPlatform
	{
		void Initialize (string appName, string platform, string serverURL, bool enableDebugging);

		void LogEvent(string eventName, string parametersJSON = null);

		void StartTimeTrackingEvent(string eventName);

		void StopTimeTrackingEvent(string eventName, string parametersJSON = null);
	}
}
