/*
 * Handles a swap area for glasses that ignores other swap and glasses areas and refuses wrapped
 * items. Wrapping is turned off while glasses are positioned and turned back on when the action is
 * interrupted. Placement always parents the glasses under this area and works in local
 * coordinates.
 */
using ZenvoRix;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{

	public class ActionAreaGlasses : ActionAreaSwap
	{
		protected override void InitializeIgnoredAreaList()
		{
			// Areas of these types are ignored by the swap logic inherited from the base.
			ignoreList = new List<Type>() {
			typeof(ActionAreaSwap),
			typeof(ActionAreaGlasses)
		};
		}

		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			if (item.EffectManager.IsWrapped) return false;

			return base.CanItemTriggerArea(item, ignoreActiveStatus);
		}

		protected override void OnItemPositioned(ItemDraggable itemDraggable)
		{
			base.OnItemPositioned(itemDraggable);
			itemDraggable.EffectManager.CanWrap = false;
		}

		protected override void OnActionInterrupted(ItemDraggable itemDraggable)
		{
			base.OnActionInterrupted(itemDraggable);
			itemDraggable.EffectManager.CanWrap = true;
		}

		protected override void PositionItem(ItemDraggable itemDraggable, bool useTween, Vector2? desiredPosition = null)
		{
			// Every item placed here must be ItemGlasses, because the cast throws
			// InvalidCastException otherwise.
			PositionItemGlasses((ItemGlasses)itemDraggable, useTween);
		}

		private void PositionItemGlasses(ItemGlasses glasses, bool useTween)
		{
			// The difference of glasses is that. Glasses always inside this transform and change values of it's localPosition
			Transform transform = glasses.transform;
			transform.parent = this.transform;

			transform.localPosition = transform.localPosition.CopyChangeZ(0);

			Vector2 localPosition = slotAttachPoint.localPosition;
			// Lowers the target by the glasses' centre point. For example, an attach point at (0,
			// 2) with a centre point of 0.5 gives (0, 1.5).
			localPosition.y -= glasses.GetGlassCenterPoint();
			if (useTween)
			{
				StartLocalPositionItemSequence(glasses, localPosition);
			}
			else
			{
				transform.localPosition = localPosition;
				transform.localScale = Vector3.one;
				transform.localEulerAngles = Vector2.zero;
				OnItemPositioned(glasses);
			}

			// The position passed to sorting is local here, not a world position.
			SortInArea(glasses, localPosition);
		}
	}
}
