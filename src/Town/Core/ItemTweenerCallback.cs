/*
 * Callback signature that receives the ItemDraggable a tween acts on.
 */
namespace DRATEREX.Town.Core
{
    public delegate void ItemTweenerCallback(ItemDraggable item);
}
