/*
 * An attach slot that accepts an item only when the base checks pass and the item's FoodSVGIndex
 * equals this slot's index.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class FairytaleRideBigCakePieceArea : ActionAreaAttachSlot
    {
        [SerializeField]
        private int index;

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            bool result = base.CanItemTriggerArea(item, ignoreActiveStatus);
            ItemConsumable consumable = item as ItemConsumable;
            // The index is read only when the base check passed; a passing item that is not an
            // ItemConsumable makes consumable null and throws here.
            result = result && index == consumable.FoodSVGIndex;
            return result;
        }
    }
}
