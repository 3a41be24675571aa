/*
 * Hotel room with pet slots and a connector for attaching other rooms. Any pet placed in a slot
 * closes the connector, and the connector opens again only when the last pet leaves.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetResortHotelRoomGrass : PetResortHotelRoomSpecial
    {
        [SerializeField]
        private ActionAreaAttachSlot[] petSlotArea;
        [SerializeField]
        private ActionAreaAttach attachOtherRoomArea;

        private readonly HashSet<ItemDraggable> petsInSlots = new HashSet<ItemDraggable>();

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
                // Subscriptions are made only in play mode; OnDestroy removes them without that
                // check, and removing a handler that was never added has no effect.
                for (int i = 0; i < petSlotArea.Length; i++)
                {
                    petSlotArea[i].OnItemInPosition += OnItemInPosition;
                    petSlotArea[i].OnItemDetached += OnItemDetached;
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            for (int i = 0; i < petSlotArea.Length; i++)
            {
                petSlotArea[i].OnItemInPosition -= OnItemInPosition;
                petSlotArea[i].OnItemDetached -= OnItemDetached;
            }
        }

        public void OnItemInPosition(ActionArea area, ItemDraggable item)
        {
            // With several pet slots, the connector stays closed while any slot
            // still holds a pet.
            petsInSlots.Add(item);
            attachOtherRoomArea.ToggleArea(ObjectState.InActive, true);
        }

        public void OnItemDetached(ActionArea area, ItemDraggable item)
        {
            // A HashSet ignores a second Add of the same pet, and a Remove of an unknown item does
            // nothing, so repeated events cannot skew the count.
            petsInSlots.Remove(item);
            if (petsInSlots.Count > 0)
            {
                return;
            }
            attachOtherRoomArea.ToggleArea(ObjectState.Active, true);
        }


    }
}
