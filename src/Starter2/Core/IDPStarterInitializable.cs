/*
 * Single-method contract for starter components that need an explicit Initialize call.
 */
namespace DRATEREX.Starter2.Core
{
    public interface IDPStarterInitializable
    {
        void Initialize();
    }
}
