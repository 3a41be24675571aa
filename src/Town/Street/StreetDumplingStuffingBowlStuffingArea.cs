/*
 * The bowl's storage area. It refuses wrapped items and stuffing that already has something
 * combined into it, and hides each accepted item once it is positioned.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
	public class StreetDumplingStuffingBowlStuffingArea : ActionAreaAttach
	{
		public override bool CanItemTriggerArea (ItemDraggable item, bool ignoreActiveStatus = false)
		{
			if (item.IsWrapped()) {
				return false;
			}

			if (item is StreetDumplingStuffing) {
				if ((item as StreetDumplingStuffing).IsCombineSlotTaken) {
					return false;
				}
			}

			return base.CanItemTriggerArea (item, ignoreActiveStatus);
		}
		
		protected override void OnItemPositioned(ItemDraggable itemDraggable)
		{
			base.OnItemPositioned(itemDraggable);
			
			itemDraggable.ToggleObject(ObjectState.InActiveAndHiding, true);
		}
	}
}
