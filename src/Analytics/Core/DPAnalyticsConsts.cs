namespace DRATEREX.Analytics.Core
{
    /// <summary>
    /// Consts container for the Analytics namespace.
    /// </summary>
    public static class DPAnalyticsConsts
    {
        /// <summary>
        /// Name of the event that is sent automatically before each session ends.
        /// </summary>
        public const string SessionEndEventName = "SessionEnd";
        /// <summary>
        /// Name of the parameter that holds the <see cref="SessionEndEventName"/> duration in minutes.
        /// </summary>
        public const string SessionEndParameterName = "Duration";
    }
}
