/*
 * Combine area for the dumpling wrapper. It rejects wrapped items and any stuffing whose combine
 * slot is already taken, and otherwise uses the base food-combination check.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetDumplingWrapperCombineArea : ActionAreaCombineFood
    {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            // The base check runs first, but its result is returned only when neither rejection
            // applies.
            var canBeCombined = base.CanItemTriggerArea(item, ignoreActiveStatus);
            if (item.IsWrapped())
            {
                return false;
            }

            if (item is StreetDumplingStuffing && (item as StreetDumplingStuffing).IsCombineSlotTaken)
            {
                return false;
            }

            return canBeCombined;
        }
    }
}
