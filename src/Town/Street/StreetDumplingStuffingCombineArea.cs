/*
 * A food-combination area for stuffing that refuses wrapped items and stacked wrappers.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{ 
	public class StreetDumplingStuffingCombineArea : ActionAreaCombineFood
	{
		/// <summary>
		/// The base check runs first, but a wrapped item or a stacked wrapper is rejected whatever
		/// it returns.
		/// </summary>
		public override bool CanItemTriggerArea (ItemDraggable item, bool ignoreActiveStatus = false)
		{
			bool isTrigger = base.CanItemTriggerArea (item, ignoreActiveStatus);
			if(item.IsWrapped())
			{
				return false;
			}
			if (item is StreetDumplingWrapper) {
				if ((item as StreetDumplingWrapper).IsStacked) {
					return false;
				}
			}

			return isTrigger;
		}
	}
}
