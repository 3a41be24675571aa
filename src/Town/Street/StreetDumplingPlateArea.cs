/*
 * A plate area that accepts either food consumables or other draggables, but does not mix the two
 * once something is placed.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
	public class StreetDumplingPlateArea : ActionAreaAttach
	{
		[SerializeField]
		private Transform itemAttachPoint;
		
		/// <summary>
		/// An empty plate uses the base rule. Otherwise the item must match the first held object
		/// in kind: consumable with consumable, non-consumable with non-consumable.
		/// </summary>
		public override bool CanItemTriggerArea (ItemDraggable item, bool ignoreActiveStatus = false)
		{
			if (possessedObjects.Count <= 0) {
				return base.CanItemTriggerArea (item, ignoreActiveStatus);
			}

			if (item is ItemConsumable)
			{
				if (!(possessedObjects[0] is ItemConsumable))
				{
					return false;
				}
			}else if (possessedObjects[0] is ItemConsumable)
			{
				return false;
			}
			
			return base.CanItemTriggerArea(item, ignoreActiveStatus);
		}

		/// <summary>
		/// Non-consumables always snap to the attach point. Consumables keep whatever position the
		/// caller passed.
		/// </summary>
		protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
		{
			if (!(itemDraggable is ItemConsumable)) {
				desiredPosition = (Vector2) itemAttachPoint.position;
			}

			base.PositionItem(itemDraggable, useTween, desiredPosition);
		}
	}
}
