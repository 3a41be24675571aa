/*
 * The slot version of the wild-animal area: its base checks still apply, and it also requires an
 * unwrapped ItemWildAnimal.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Holiday
{
    public class ActionAreaSlotForWildAnimal : Core.ActionAreaAttachSlot
    {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            return base.CanItemTriggerArea(item, ignoreActiveStatus)
                    && (item is DRATEREX.Town.Holiday.ItemWildAnimal)
                    && !item.IsWrapped();
        }
    }
}
