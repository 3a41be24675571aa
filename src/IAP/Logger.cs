namespace DRATEREX.IAP
{
    /// <summary>
    /// Static shortcut to the module's logger (IAP.Logger), so classes in the module can write
    /// Logger.Log without clashing with UnityEngine.Logger.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// True while the module's logger writes its lines.
        /// </summary>
        public static bool Enabled
        {
            get { return IAP.Logger.Enabled; }
        }

        /// <summary>
        /// Hands the line to the module's logger, which drops it while logging is off.
        /// </summary>
        public static void Log(string logMessage)
        {
            IAP.Logger.Log(logMessage);
        }
    }
}
