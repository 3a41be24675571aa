/*
 * UnityButton subclass with no members of its own, so the store can find its close button by type.
 */
namespace DRATEREX.IAP.Overlay.Unity
{
    public class CloseButton : UnityButton
    {
    }
}
