/*
 * Sends IAP analytics events to the Flurry or Localytics channel of the DPAnalytics singleton.
 * When Logger is enabled, it also writes each event and its parameters to the log.
 */
using System.Collections.Generic;
using System.Text;
using DRATEREX.Analytics;

namespace DRATEREX.IAP.Analytics.Unity {
    public class UnityAnalyticEventLogger : IAnalyticEventLogger {
        public void LogEvent(string name, Dictionary<string, string> parameters) {
            DPAnalytics.Instance.Flurry.LogEvent(name, parameters);
            DebugLog(name, parameters);
        }

        public void LogEventLocalytics(string name, Dictionary<string, string> parameters) {

            DPAnalytics.Instance.Localytics.LogEvent(name, parameters);
            DebugLog(name, parameters);
        }

        /// <summary>
        /// Builds one multi-line message: for example, event "IAP_Enter" with AccessID "x" gives a
        /// header line and then "AccessID : x". Nothing is built when logging is off.
        /// </summary>
        private void DebugLog(string name, Dictionary<string, string> parameters) {
            if (Logger.Enabled) {
                var debugBuilder = new StringBuilder();
                debugBuilder.Append($"Analytic logged event named {name} with following parameters :");
                foreach (var entry in parameters) {
                    debugBuilder.Append($"\n{entry.Key} : {entry.Value}");
                }

                Logger.Log(debugBuilder.ToString());
            }
        }
    }
}
