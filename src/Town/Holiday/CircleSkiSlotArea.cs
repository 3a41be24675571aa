/*
 * Places an item dropped on this ski slot at a point chosen by its type. A blot goes to the
 * position it was given, a circle ski to this slot's own circle attach point, and anything else to
 * the shared slot attach point. An animal offset is then added, and the item either tweens there
 * or snaps at once, and is finally sorted in the area.
 */
using DRATEREX.Town.Core;
using ZenvoRix;
using UnityEngine;
namespace DRATEREX.Town.Holiday
{
	public class CircleSkiSlotArea : HolidayMountainSkiingSlot
	{
		[SerializeField]
		private Transform circleSkiAttachPoint;
		protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
		{
			var itemTransform = itemDraggable.transform;
			// parent the actionItem to this instance so it follows any changes made to location
			itemTransform.parent = (itemParent == null) ? transform : itemParent;
			itemTransform.localPosition = itemTransform.localPosition.CopyChangeZ(0f);
			Vector2 targetPosition = Vector2.zero;
			// Blots depend on the caller passing desiredPosition; reading Value of an empty
			// nullable throws InvalidOperationException.
			if (itemDraggable is ItemBlot)
			{
				targetPosition = desiredPosition.Value;
			}
			else if (itemDraggable is ItemHolidayMountainCircleSki)
			{
				targetPosition = circleSkiAttachPoint.position;
			}
			else
			{
				targetPosition = slotAttachPoint.position;
			}
			targetPosition += GetAnimalTargetPositionOffset(itemDraggable);
			if (useTween)
			{
				StartPositionItemSequence(itemDraggable, targetPosition);
			}
			else
			{
				itemTransform.position = targetPosition;
				// Setting the world position can leave a nonzero local z under the new parent, so
				// z is cleared again in local space.
				itemTransform.localPosition = new Vector3(itemTransform.localPosition.x, itemTransform.localPosition.y, 0f);
				itemTransform.localEulerAngles = itemDraggable.GetRotationByType(itemRotationType);
				itemTransform.localScale = Vector3.one;
				OnItemPositioned(itemDraggable);
			}
			SortInArea(itemDraggable, targetPosition);
		}
	}
}
