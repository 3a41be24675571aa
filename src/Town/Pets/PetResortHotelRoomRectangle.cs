/*
 * Sets up a rectangle-shaped hotel room that reacts each time it is attached to an area. On a
 * PetResortHotelRoomAreaSlot it picks the left or right attach point and enables only the matching
 * inner area. On any other area it ejects whatever the two inner areas hold. Initialize subscribes
 * to the water area's item event and OnDestroy removes that subscription. Through that event,
 * items placed in the water have their mud cleaned.
 */
using DRATEREX.Town.Core;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetResortHotelRoomRectangle : PetResortHotelRoomSpecial
    {
        [SerializeField] Transform rectangleAttachLeftPoint;
        [SerializeField] Transform rectangleAttachRightPoint;
        [SerializeField] PetResortHotelRoomAreaSlot rectangleAttachLeftArea;
        [SerializeField] PetResortHotelRoomAreaSlot rectangleAttachRightArea;
        [SerializeField] DRATEREX.Town.Core.ActionAreaDiving waterArea;

        /// <summary>
        /// Area types passed to TryToAttach when an item is pushed out of an inner area.
        /// </summary>
        List<Type> ignoreArea = new List<Type> { typeof(PetResortHotelRoomAreaSlot) };
        public override void Initialize()
        {
            base.Initialize();
            this.waterArea.OnItemInPosition += new Action<DRATEREX.Town.Core.ActionAreaAttach, ItemDraggable>(this.OnItemInPosition);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removing a freshly created delegate still works, because C# delegate equality
            // compares the target and the method.
            this.waterArea.OnItemInPosition -= new Action<DRATEREX.Town.Core.ActionAreaAttach, ItemDraggable>(this.OnItemInPosition);
        }

        private void OnItemInPosition(DRATEREX.Town.Core.ActionAreaAttach area, ItemDraggable item)
        {
            // Only items that implement IMudVisual are cleaned; any other item is ignored.
            IMudVisual mudVisual = item as IMudVisual;
            if (mudVisual != null)
            {
                mudVisual.CleanItemMud();
            }
        }

        protected override void TriggerAreaState(ActionArea area)
        {
            base.TriggerAreaState(area);

            // Any area that is not a slot counts as detaching from the slot, so both inner areas
            // give up their contents.
            var roomSlotBottomArea = area as PetResortHotelRoomAreaSlot;
            if (roomSlotBottomArea == null)
            {
                InterruptItemByBottomArea(rectangleAttachLeftArea);
                InterruptItemByBottomArea(rectangleAttachRightArea);

                return;
            }

            RectangleRoom(roomSlotBottomArea);
        }

        private void RectangleRoom(PetResortHotelRoomAreaSlot slotArea)
        {
            Vector3 t = transform.position;
            // The right side is chosen if the room sits right of the slot or the right area
            // already holds something, but only while the left area is empty. For example, room
            // x=5 and slot x=2 with an empty left area gives the right point. An occupied left
            // area always falls through to the left setup.
            if (t.x > slotArea.transform.position.x || rectangleAttachRightArea.PossessedObjects.Count > 0)
            {
                if (rectangleAttachLeftArea.PossessedObjects.Count == 0)
                {
                    // The attach point's localPosition is handed to the slot, not its world
                    // position.
                    slotArea.SetSlotAttachPoint(rectangleAttachRightPoint.localPosition);
                    rectangleAttachLeftArea.gameObject.SetActive(false);
                    rectangleAttachRightArea.gameObject.SetActive(true);
                    return;
                }
            }
            slotArea.SetSlotAttachPoint(rectangleAttachLeftPoint.localPosition);
            rectangleAttachRightArea.gameObject.SetActive(false);
            rectangleAttachLeftArea.gameObject.SetActive(true);
        }

        /// <summary>
        /// Only the first possessed object is pushed out, and the area is deactivated only when it
        /// held something.
        /// </summary>
        private void InterruptItemByBottomArea(ActionAreaAttach area)
        {
            if (area.PossessedObjects.Count > 0)
            {
                var potItem = area.PossessedObjects[0] as ItemDraggable;
                area.InterruptAction(potItem);
                potItem.TryToAttach(ignoreArea);
                area.gameObject.SetActive(false);
            }
        }
    }
}
