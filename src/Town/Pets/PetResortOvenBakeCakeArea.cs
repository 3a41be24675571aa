/*
 * Oven area that narrows the base cook rule for cupcake mold tools: such a tool triggers the oven
 * only when the base check passes and it holds neither a cupcake nor a cupcake mold. Other items
 * use the base rule unchanged.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetResortOvenBakeCakeArea : ActionAreaCook
    {
        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            bool canItemTriggerArea = base.CanItemTriggerArea(item, ignoreActiveStatus);

            PetsResortCupcakeMoldTool resortCupcakeMoldTool = item as PetsResortCupcakeMoldTool;
            if (resortCupcakeMoldTool)
            {
                canItemTriggerArea = canItemTriggerArea && !resortCupcakeMoldTool.HaveCupCake && !resortCupcakeMoldTool.HaveCupCakeMold;
            }

            return canItemTriggerArea;
        }
    }
}
