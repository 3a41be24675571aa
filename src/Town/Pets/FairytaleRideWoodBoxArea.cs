/*
 * When an item is positioned in this slot, it hides and deactivates the linked item area and plays
 * an effect; interrupting the action reactivates the area.
 */
using UnityEngine;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Pets
{
	public class FairytaleRideWoodBoxArea : ActionAreaAttachSlot
	{
		[SerializeField]
		private ActionAreaAttach itemArea;

		[SerializeField]
		private EffectController effect;

		protected override void OnItemPositioned(ItemDraggable itemDraggable)
		{
			base.OnItemPositioned(itemDraggable);
			this.itemArea.ToggleArea(ObjectState.InActiveAndHiding, true);
			this.effect.Play();
		}

		protected override void OnActionInterrupted(ItemDraggable itemDraggable)
		{
			base.OnActionInterrupted(itemDraggable);
			this.itemArea.ToggleArea(ObjectState.Active, true);
		}
	}
}
