/*
 * Wooden chest whose cover slot controls access to its item area. Placing an item in the cover
 * slot hides the item area and deactivates its GameObject. Detaching the cover returns the area to
 * the chest's current state and reactivates it. Events from other owned areas change nothing here.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
	public class HolidayDesertWoodChest : ItemDraggable
	{
		[SerializeField]
		private ActionAreaAttachSlot coverSlot;
		[SerializeField]
		private ActionAreaAttach itemArea;

		protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemInPositionInOwnedArea(area, item);

			if (area == coverSlot)
			{
                // The area is switched to InActiveAndHiding while its object is still active, then
                // deactivated.
                itemArea.ToggleArea(ObjectState.InActiveAndHiding, true);
				itemArea.gameObject.SetActive(false);
			}
		}

		protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
		{
			base.OnItemDetachedFromOwnedArea(area, item);

            if (area == coverSlot)
			{
                // Uses the chest's own currentState, so a chest that is itself inactive does not
                // reopen its area as active.
                itemArea.ToggleArea(currentState, true);
                itemArea.gameObject.SetActive(true);
			}
		}
	}
}
