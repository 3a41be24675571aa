/*
 * Draggable drumstick item with no behaviour beyond its base class.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Mall
{
    public class MallPlayGroundDrumstickItem : ItemDraggable
    {
    }
}
