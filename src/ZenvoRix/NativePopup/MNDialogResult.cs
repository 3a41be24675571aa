/*
 * Native dialog outcomes; YES is 0, so an unset field holds YES.
 */
namespace ZenvoRix.NativePopup
{
    public enum MNDialogResult
    {
        YES = 0,
        NO = 1,
        RATED = 2,
        REMIND = 3,
        DECLINED = 4,
        CLOSED = 5
    }
}
