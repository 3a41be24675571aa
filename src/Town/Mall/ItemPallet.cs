/*
 * Pallet item with two kinds of owned areas kept mutually exclusive: palletSlot, and an item area
 * with its linker. Filling the slot makes the item area inactive, filling any other owned area
 * makes the slot inactive, and emptying restores the other side. ToggleObject reapplies this rule
 * when the pallet becomes active and visible.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class ItemPallet : ItemDraggable
    {
        #region Events

        protected override void OnItemAttachedToOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemAttachedToOwnedArea(area, item);
            // Any owned area other than palletSlot counts as the item area side here.
            if(area == palletSlot)
            {
                ToggleItemArea(false);
            }
            else
            {
                //disable attach slot;
                TogglePalletSlot(false);
            }
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);
            // The slot reopens only once the item area holds nothing, so removing one of several
            // items keeps it closed.
            if (area == palletSlot)
            {
                ToggleItemArea(true);
            }
            else if(itemArea.PossessedObjects.Count <= 0)
            {
                TogglePalletSlot(true);
            }
        }

        public override void ToggleObject(ObjectState state, bool withChildren = true)
        {
            base.ToggleObject(state, withChildren);
            // Restores the exclusion after activation; a taken slot is checked first, so the item
            // area is the side that gets closed.
            if (state == ObjectState.ActiveAndVisible)
            {
                if(palletSlot.IsSlotTaken())
                {
                    ToggleItemArea(false);
                }
                else if(itemArea.PossessedObjects.Count > 0)
                {
                    TogglePalletSlot(false);
                }
            }
        }
        #endregion

        #region Logic

        private void ToggleItemArea(bool isEnable)
        {
            // Disabled areas use InActiveAndVisible rather than a hiding state.
            itemArea.ToggleArea(isEnable ? ObjectState.ActiveAndVisible : ObjectState.InActiveAndVisible);
            itemAreaLinker.ToggleArea(isEnable ? ObjectState.ActiveAndVisible : ObjectState.InActiveAndVisible);
        }

        private void TogglePalletSlot(bool isEnable)
        {
            palletSlot.ToggleArea(isEnable ? ObjectState.ActiveAndVisible : ObjectState.InActiveAndVisible);
        }
        

        #endregion

        #region Variables

        [SerializeField]
        private ActionAreaAttachSlot palletSlot;
        [SerializeField]
        private ActionAreaAttach     itemArea;
        [SerializeField]
        private ActionAreaLink       itemAreaLinker;

        #endregion
    }
}
