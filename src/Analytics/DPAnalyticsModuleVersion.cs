/*
 * Exposes the analytics module version string and formats it as a readable log line.
 */
namespace DRATEREX.Analytics
{
    public static class DPAnalyticsModuleVersion
    {
        public const string ModuleVersion = "1.0.0_21";

        public static string ModuleInfo()
        {
            return string.Format("Module Version: {0}", ModuleVersion);
        }
    }
}
