/*
 * Holder slot that sets a positioned brush's ColorIndex to this pot's colorIndex. It expects every
 * item positioned here to be a HolidayDesertPotteryBrush.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
	public class HolidayDesertPotteryBrushHolderPot : ActionAreaAttachSlot
	{
		[SerializeField]
		private int colorIndex = 0;

		protected override void OnItemPositioned(ItemDraggable itemDraggable)
		{
			base.OnItemPositioned(itemDraggable);

			(itemDraggable as HolidayDesertPotteryBrush).ColorIndex = colorIndex;
		}
	}
}
