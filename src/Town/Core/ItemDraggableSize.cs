/*
 * Distinct single-bit sizes 1, 2, 4 and 8, from Animal to ItemHuge.
 */
namespace DRATEREX.Town.Core
{
    public enum ItemDraggableSize
    {
        Animal = 1,
        ItemSmall = 2, 
        ItemBig = 4, 
        ItemHuge = 8
    }
}
