/*
 * Single Initialize method for town objects that are set up on demand.
 */
namespace DRATEREX.Town.Core
{
    public interface IInitializeable
    {
        void Initialize();
    }
}
