/*
 * Narrows which items a ski slot accepts. Beyond the base checks, it refuses a ski that already
 * holds an animal, and it refuses animals while acceptAnimal is off, a flag that
 * ItemHolidayMountainRectangleSki clears when it lands on such a slot and sets again when it
 * detaches.
 */
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using UnityEngine;
namespace DRATEREX.Town.Holiday
{
	public class HolidayMountainSkiingSlot : ActionAreaAttachSlot
	{
		public bool acceptAnimal = true;
		public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
		{
			return base.CanItemTriggerArea(item, ignoreActiveStatus) && !IsAnimalContainerWithAnimal(item) && AnimalChecking(item);
		}
		public override void ToggleArea(ObjectState state, bool withChildren = true)
		{
			// With a pet in the first held slot, the passed withChildren is ignored: children are
			// toggled only when the state is not InActive.
			if (IsSlotTaken() && PossessedObjects[0] is ItemPet)
			{
				base.ToggleArea(state, !(state == ObjectState.InActive));
			}
			else
			{
				base.ToggleArea(state, withChildren);
			}
		}
		protected override void OnItemWrapped(ItemDraggable item, bool wrapped, bool fromSaveData)
		{
		}
		private bool IsAnimalContainerWithAnimal(ItemDraggable item)
		{
			return item is ItemHolidayMountainRectangleSki && ((item as ItemHolidayMountainRectangleSki).IsAnimalInside);
		}
		private bool AnimalChecking(ItemDraggable item)
		{
			if (item is Animal && !acceptAnimal)
			{
				return false;
			}
			return true;
		}
	}
}
