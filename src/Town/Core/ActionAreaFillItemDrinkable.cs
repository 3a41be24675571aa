/*
 * Reacts to a drinkable hovering over it and never accepts a drop. In fillItself mode, a non-empty
 * drinkable that cannot fill others pours its colour into this area's own drinkable and is
 * rotated. Otherwise, a drinkable that can fill others is filled with liquidColor.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
	public class ActionAreaFillItemDrinkable : ActionArea
	{
		[SerializeField]
		private bool fillItself;

		[SerializeField, EasyEditor.Visibility("fillItself", true)]
		private ItemDrinkable ownDrinkable;

		private ItemDrinkable drinkableTarget;

		[SerializeField]
		private ItemDraggable ownOtherDrinkable;

		[SerializeField]
		private Color liquidColor;

		public override bool TriggerAction(ItemDraggable item, bool useTween = true, Vector2? desiredPosition = null)
		{
			return false;
		}

		public override void OnItemHovering(ItemDraggable item)
		{
			if (item.IsWrapped()) return;

			base.OnItemHovering(item);
			// Overwritten on every hover, and null when the hovering item has no ItemDrinkable.
			drinkableTarget = item.GetComponent<ItemDrinkable>();

			if (drinkableTarget != null)
			{
				if (fillItself && !drinkableTarget.IsCanFiilOther && !drinkableTarget.IsEmpty)
				{
					if (ownDrinkable)
					{
						ownDrinkable.Fill(drinkableTarget.LiquidColor, true);
					}
					else if (ownOtherDrinkable != null)
					{
						// Used only when ownDrinkable is unset, and only if the object is an
						// ItemGeneralDrinkable.
						var generalDrinkable = ownOtherDrinkable as ItemGeneralDrinkable;
						if (generalDrinkable != null)
						{
							generalDrinkable.Fill(drinkableTarget.LiquidColor, true);

						}
					}

					// The rotation happens even when no own drinkable was filled.
					drinkableTarget.Rotate();
				}
				else if (!fillItself && drinkableTarget.IsCanFiilOther)
				{
					drinkableTarget.Fill(liquidColor, true);
				}
			}
		}
	}
}
