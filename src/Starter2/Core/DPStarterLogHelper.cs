using UnityEngine;

namespace DRATEREX.Starter2.Core
{
    /// <summary>
    /// Writes the starter's messages to the log under one tag.
    /// </summary>
    public static class DPStarterLogHelper
    {
        private const string LogTag = "DPStarter";

        public static void Log(string message)
        {
            Debug.Log(LogTag + ": " + message);
        }

        public static void LogError(string message)
        {
            Debug.LogError(LogTag + ": " + message);
        }
    }
}
