/*
 * Medicine chest whose item area is hidden and inactive while a lid sits in its cover slot, and
 * active again once the lid is removed. hasLid records whether the lid is on. The wrap and toggle
 * overrides apply the hiding again after the base handling, so a lid keeps the area closed.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using ZenvoRix;

namespace DRATEREX.Town.Pets
{
    public class FirstAidCenterMedicineChest : ItemDraggable
    {
        [SerializeField] private ActionArea coverSlot, itemArea;
        /// <summary>
        /// True from the moment the lid is positioned in coverSlot until it is detached.
        /// </summary>
        private bool hasLid;

        protected override void OnItemInPositionInOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemInPositionInOwnedArea(area, item);
            if(area == coverSlot)
            {
                hasLid = true;
                itemArea.ToggleArea(ObjectState.InActiveAndHiding);
            }
        }

        protected override void OnItemDetachedFromOwnedArea(ActionAreaAttach area, ItemDraggable item)
        {
            base.OnItemDetachedFromOwnedArea(area, item);
            if (area == coverSlot)
            {
                hasLid = false;
                itemArea.ToggleArea(ObjectState.Active);
            }
        }

        protected override void OnWrapEffectToggled(bool wrapped, bool bySaveData, bool withChildren)
        {
            base.OnWrapEffectToggled(wrapped, bySaveData, withChildren);
            // Acts only on unwrapping; while wrapped, the area is left to the base handling.
            if(!wrapped && hasLid)
            {
                itemArea.ToggleArea(ObjectState.InActiveAndHiding);
            }
        }

        public override void ToggleObject(ObjectState state, bool withChildren)
        {
            base.ToggleObject(state, withChildren);
            // For any state other than hidden, a chest with its lid on hides the item area again.
            if(state != ObjectState.InActiveAndHiding && hasLid)
            {
                itemArea.ToggleArea(ObjectState.InActiveAndHiding);
            }
        }
    }
}
