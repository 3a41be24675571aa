/*
 * Slot that accepts an animal only when it is a child. A non-animal item is accepted or refused by
 * the base rule alone.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Holiday
{
	public class HolidayDesertTempleLotusLeftSlot : ActionAreaAttachSlot
	{
		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			var baseResult = base.CanItemTriggerArea(item, ignoreActiveStatus);

			// The child check runs only when the base already accepts, so it can refuse an animal
			// but never admit one.
			if(baseResult && item is Animal)
			{
				if((item as Animal).AnimalVisual.IsChild)
				{
					return true;
				}
				else
				{
					return false;
				}
			}

			return baseResult;
		}
	}
}
