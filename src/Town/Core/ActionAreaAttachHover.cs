/*
 * Attach area that reacts only to hovering: it never accepts drops, and its hover test uses the
 * size, type and ID filters.
 */
namespace DRATEREX.Town.Core
{
	public class ActionAreaAttachHover : ActionAreaAttach 
	{
		public override bool CanItemTriggerHooverArea(ItemDraggable item)
		{
            bool itemSizeAccepted = !IsFilteredBySize() || IsItemSizeAccepted(item.Size);
            bool itemTypeAccepted = !IsFilteredByItemType() || IsItemTypeAccepted(item);
            bool itemIdAccepted = IsFilteredByItemId() && IsItemIdAccepted(item);

			// && binds before ||, so a matching ID alone is enough.
			return itemSizeAccepted && itemTypeAccepted || itemIdAccepted;
		}

		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			return false;
		}
	}
}
