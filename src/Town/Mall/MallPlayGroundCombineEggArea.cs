/*
 * Attach slot that accepts only an egg top whose egg type matches its linked egg, and closes that
 * egg once such a top is positioned.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallPlayGroundCombineEggArea : ActionAreaAttachSlot
    {
        [SerializeField]
        private MallPlayGroundEggItem petEggItem = null;


        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            // b is always true, so the &= below keeps the base result and the egg-type check alone
            // can veto it.
            bool b = true;
            bool canItemTriggerArea = base.CanItemTriggerArea(item, ignoreActiveStatus);
            if (CheckEggType(item))
            {
                canItemTriggerArea &= b;
            }
            else
            {
                canItemTriggerArea = false;
            }
            return canItemTriggerArea;
        }

        protected override void OnItemPositioned(ItemDraggable itemDraggable)
        {
            base.OnItemPositioned(itemDraggable);
            // Only a matching egg top closes the egg; other items positioned here leave it as it
            // is.
            if (CheckEggType(itemDraggable))
            {
                petEggItem.CloseTheEgg();
            }
        }


        /// <summary>
        /// 檢查蛋類型
        /// </summary>
        /// <param name="itemDraggable"></param>
        /// <returns></returns>
        private bool CheckEggType(ItemDraggable itemDraggable)
        {
            // Items that are not egg tops cast to null and fail the check.
            MallPlayGroundEggTopItem eggTopItem = itemDraggable as MallPlayGroundEggTopItem;
            if (eggTopItem != null
                && petEggItem.PetEggType == eggTopItem.PetEggType)
            {
                return true;
            }

            return false;
        }
    }
}
