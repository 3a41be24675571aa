/*
 * Holds the updater module's version strings, plus the analytics event names and tap parameter key
 * for the update popup.
 */
namespace DRATEREX.Updater
{
    public static class DPUpdaterConstants
    {
        public const string ModuleVersion = "1.0.0_18";
        public const string ApiVersion = "1";
        public const string EventSeen = "UpdatePopup_Seen";
        public const string EventTap = "UpdatePopup_Tap";
        public const string EventTapButtonParam = "Button";
    }
}
