/*
 * Version constants; ModuleInfo yields "Module Version: 1.0.4_22 API Version: 1".
 */
namespace DRATEREX.WeChat
{
    public static class DPWeChatModuleVersion
    {
        public const string ModuleVersion = "1.0.4_22";
        public const string APIVersion = "1";

        public static string ModuleInfo()
        {
            return "Module Version: " + ModuleVersion + " API Version: " + APIVersion;
        }
    }
}
