/*
 * Lets a dragged shovel pick up pet poop under its raycast point and drop it into an area named
 * "PoopLinker". During each drag step, poop hit by the raycast is pulled from its current area
 * into the shovel's single slot. Hovering the linker with a full slot moves that poop into the
 * linker and deactivates it.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using System.Collections.Generic;

namespace DRATEREX.Town.Mall
{
    public class ItemPetShopShovel : ItemDraggable
    {
        [SerializeField]
        private ActionAreaAttachSlot poopSlot;

        protected override void HandleOnDraggingSpecificActions()
        {
            base.HandleOnDraggingSpecificActions();

            List<ItemPetPoop> poops;
            // The raycast is unsorted, so the poop that is picked up depends on list order, not
            // depth.
            if(SortedRaycaster.RaycastForwardUnsorted<ItemPetPoop>(this.raycastTransform.position, this.raycastMask, out poops))
            {
                foreach(ItemPetPoop item in poops)
                {
                    // The slot holds only one poop, so later hits in the same list are skipped
                    // once it fills.
                    if (!poopSlot.IsSlotTaken())
                    {
                        // Releasing the poop from its old area first keeps it from being held by
                        // two areas at once.
                        if (item.CurrentArea != null)
                            item.CurrentArea.InterruptAction(item);
                        poopSlot.TriggerAction(item, true);
                    }
                }
            }
        }

        protected override void OnHoveringOverArea(ActionArea area)
        {
            base.OnHoveringOverArea(area);
            // The target is matched by GameObject name; any other area is handled only by the
            // base.
            if (area.name.Equals("PoopLinker") && this.poopSlot.IsSlotTaken())
            {
                // The slot's only occupant is taken as an ItemDraggable.
                ItemDraggable item = this.poopSlot.PossessedObjects[0] as ItemDraggable;
                poopSlot.InterruptAction(item);
                area.TriggerAction(item, true);
                // Deactivating the poop and its children hides it once it is in the linker.
                item.ToggleObject(ObjectState.InActive, true);
            }
        }
    }
}
