/*
 * Two logging entry points with the same shape, one of them named for Localytics.
 */
using System.Collections.Generic;

namespace DRATEREX.IAP.Analytics
{
	public interface IAnalyticEventLogger
	{
		void LogEvent (string name, Dictionary<string, string> parameters);

		void LogEventLocalytics (string name, Dictionary<string, string> parameters);
	}
}
