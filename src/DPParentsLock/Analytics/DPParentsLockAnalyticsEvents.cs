/*
 * Holds the fixed analytics event names that the parents lock reports when it is shown, passed,
 * failed or closed.
 */
namespace DPParentsLock.Analytics
{
    public static class DPParentsLockAnalyticsEvents
    {
        public const string ParentsLockShow = "Lock_Show";
        public const string ParentsLockSuccess = "Lock_Success";
        public const string ParentsLockFail = "Lock_Fail";
        public const string ParentsLockClose = "Lock_Close";
    }
}
