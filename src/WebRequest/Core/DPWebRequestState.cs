/*
 * Web request lifecycle states; None is 0, so an unset field holds None.
 */
namespace DRATEREX.WebRequest.Core
{
    public enum DPWebRequestState
    {
        None = 0,
        Pending = 1,
        Running = 2,
        Completed = 3,
        Cancelled = 4,
        Timeout = 5
    }
}
