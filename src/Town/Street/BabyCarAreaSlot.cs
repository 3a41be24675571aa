/*
 * Defines a slot that rejects non-animals and animals whose visual is not a child, then applies
 * the base slot rules, including ignoreActiveStatus.
 */
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class BabyCarAreaSlot : ActionAreaAttachSlot
    {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            Animal animal = item as Animal;
            if (animal == null)
            {
                return false;
            }
            else if (animal.AnimalVisual.IsChild == false)
            {
                return false;
            }

            return base.CanItemTriggerArea(item, ignoreActiveStatus);
        }
    }
}
