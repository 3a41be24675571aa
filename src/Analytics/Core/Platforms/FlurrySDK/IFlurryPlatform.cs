/*
 * Declares the analytics backend calls: start a session with a key, toggle debug logging, and log
 * plain or timed events.
 */
using System.Collections.Generic;
using DRATEREX.Base;

namespace DRATEREX.Analytics.Core.Platforms.FlurrySDK
{
	public interface IFlurryPlatform
	{
		void StartSession (string flurryKey);

		void SetDebugLogEnabled (bool isEnabled);

		void LogEvent(string eventName, Dictionary<string, string> parameters = null);

		/// <summary>
		/// Both start and stop take optional string parameters, and these default to null.
		/// </summary>
		void StartTimedEvent(string eventName, Dictionary<string, string> parameters = null);

		void StopTimedEvent(string eventName, Dictionary<string, string> parameters = null);
	}
}
