namespace DRATEREX.Analytics.Core
{
    /// <summary>
    /// Log helper of the analytics module: tags every message so its lines stand out in the
    /// console.
    /// </summary>
    public static class DPAnalyticsLogger
    {
        public static void Log(string messengerName, string message)
        {
            DPLogger.Log("<color=cyan>" + messengerName + "</color>", message);
        }
    }
}
