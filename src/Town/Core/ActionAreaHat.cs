/*
 * Handles a swap area for hats that ignores swap, glasses and hat areas. It refuses item IDs
 * listed in blockedItems and ski containers holding an animal. An item is parented under
 * itemParent, or under this area when that is null, and moved to the attach point's world
 * position. Untweened placement applies the rotation type and unit scale and calls
 * OnItemPositioned at once.
 */
using DRATEREX.Town.Holiday;
using ZenvoRix;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{

	public class ActionAreaHat : ActionAreaSwap
	{
		/// <summary>
		/// Must be assigned, because Contains is called on it for every trigger.
		/// </summary>
		[SerializeField]
		private List<int> blockedItems;
		protected override void InitializeIgnoredAreaList()
		{
			ignoreList = new List<Type>() {
			typeof(ActionAreaSwap),
			typeof(ActionAreaGlasses),
			typeof(ActionAreaHat)
		};
		}

		public override bool TriggerAction(ItemDraggable item, bool useTween = false, Vector2? desiredPosition = default(Vector2?))
		{
			// The check lives in TriggerAction, so a blocked item can still pass
			// CanItemTriggerArea and is refused only here.
			if (blockedItems.Contains(item.ItemId))
			{
				return false;
			}
			return base.TriggerAction(item, useTween, desiredPosition);
		}

		protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
		{
			Transform transform = itemDraggable.transform;
			if (itemParent == null)
			{
				transform.parent = this.transform;
			}
			else
			{
				transform.parent = itemParent;
			}

			// z is zeroed after reparenting, before the world target is applied.
			transform.localPosition = transform.localPosition.CopyChangeZ(0);

			Vector3 targetPosition = slotAttachPoint.position;

			if (useTween)
			{
				StartPositionItemSequence(itemDraggable, targetPosition);
			}
			else
			{
				transform.position = targetPosition;
				transform.localEulerAngles = itemDraggable.GetRotationByType(itemRotationType);
				transform.localScale = Vector3.one;
				OnItemPositioned(itemDraggable);
			}

			SortInArea(itemDraggable, targetPosition);
		}

		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			return base.CanItemTriggerArea(item, ignoreActiveStatus) &&
				!IsAnimalContainerWithAnimal(item);
		}

		private bool IsAnimalContainerWithAnimal(ItemDraggable item)
		{
			return item is ItemHolidayMountainRectangleSki &&
				(item as ItemHolidayMountainRectangleSki).IsAnimalInside;
		}
	}
}
