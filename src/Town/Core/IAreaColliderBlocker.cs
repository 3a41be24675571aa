/*
 * Lets callers force an area collider's display state on or off.
 */
namespace DRATEREX.Town.Core
{
    public interface IAreaColliderBlocker
    {
        void ForceToSetAreaColliderState(bool bDisplayState);
    }
}
