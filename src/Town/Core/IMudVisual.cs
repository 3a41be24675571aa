/*
 * Pair of calls that apply or remove the mud look on an item.
 */
namespace DRATEREX.Town.Core
{
    public interface IMudVisual
    {
        void LetItemMud();
        void CleanItemMud();
    }
}
