/*
 * Slot on a hotel room where another room can attach. It accepts a room only if the room's
 * direction flags include the slot's direction, and a normal room only if its opposite side is
 * empty. The attach point can be moved from outside, and it returns to its starting local position
 * when an action is interrupted.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
	public class PetResortHotelRoomAreaSlot : ActionAreaAttachSlot
	{
        [SerializeField]
        private DirectionTypeEnum directionType;
        private Vector3 originalAtttachLocalposition;

        public DirectionTypeEnum DirectionType{
            get{ return directionType;}
        }

        public override void Initialize()
        {
            base.Initialize();
            // Stored after base.Initialize so that OnActionInterrupted can undo any
            // SetSlotAttachPoint call.
            originalAtttachLocalposition = slotAttachPoint.localPosition;
        }

        public override bool CanItemTriggerArea(ItemDraggable item, bool ignoreActiveStatus = false)
        {
            bool result = base.CanItemTriggerArea(item, ignoreActiveStatus);

            PetResortHotelRoomBase room = item as PetResortHotelRoomBase;
            if (room != null)
            {
                // Bitwise AND of flag values. A room whose AttachDirectionType includes this
                // slot's direction passes; a room without that direction fails.
                result = result && (((int)room.AttachDirectionType & (int)directionType) > 0);
            }

            if (result)
            {
                PetResortHotelRoomNormal normalRoom = item as PetResortHotelRoomNormal;
                if (normalRoom != null)
                {
                    if (directionType == DirectionTypeEnum.Left)
                    {
                        // A left slot rejects a normal room that already has a child on its right
                        // slot, and the right slot does the reverse. This check replaces result
                        // and runs only when result is already true.
                        result = !normalRoom.GetRightAreaHaveChild();
                    }
                    else if (directionType == DirectionTypeEnum.Right)
                    {
                        result = !normalRoom.GetLeftAreaHaveChild();
                    }
                }
            }

            return result;
        }

        protected override void OnActionInterrupted(ItemDraggable itemDraggable)
        {
            base.OnActionInterrupted(itemDraggable);
            slotAttachPoint.localPosition = originalAtttachLocalposition;
        }

        public void SetSlotAttachPoint(UnityEngine.Vector3 position)
        {
            slotAttachPoint.localPosition = position;
        }
    }
}
