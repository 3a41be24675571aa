/*
 * Has a Setup call and switches the crosspromotion through a CrosspromotionAction value.
 */
namespace DRATEREX.Town.Core
{
    public interface ITownCPHelper
    {
        void Setup();
        void ChangeAction(CrosspromotionAction action);
    }
}
