/*
 * Normal room with optional left and right slots for side rooms. When a normal room attaches in
 * this room's left slot, that room's right slot is turned off, and the reverse holds for the right
 * slot. Detaching turns the slot back on. PetResortHotelRoomAreaSlot asks whether each side slot
 * holds a child before accepting this room into a side slot. Items that are not normal rooms
 * change no slot states.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetResortHotelRoomNormal : PetResortHotelRoomBase
    {
        [SerializeField]
        private ActionAreaAttach roomLeftSlotArea;
        [SerializeField]
        private ActionAreaAttach roomRightSlotArea;

        public override void Initialize()
        {
            base.Initialize();

            // Each handler is added only in play mode and only when its slot is assigned.
            // OnDestroy uses the same null checks when removing them.
            if (Application.isPlaying)
            {
                if (roomLeftSlotArea)
                {
                    roomLeftSlotArea.OnItemAttached += OnLeftItemAttached;
                }

                if (roomLeftSlotArea)
                {
                    roomLeftSlotArea.OnItemDetached += OnLeftItemDetached;
                }

                if (roomRightSlotArea)
                {
                    roomRightSlotArea.OnItemAttached += OnRightItemAttached;
                }

                if (roomRightSlotArea)
                {
                    roomRightSlotArea.OnItemDetached += OnRightItemDetached;
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (roomLeftSlotArea)
            {
                roomLeftSlotArea.OnItemAttached -= OnLeftItemAttached;
            }

            if (roomLeftSlotArea)
            {
                roomLeftSlotArea.OnItemDetached -= OnLeftItemDetached;
            }

            if (roomRightSlotArea)
            {
                roomRightSlotArea.OnItemAttached -= OnRightItemAttached;
            }

            if (roomRightSlotArea)
            {
                roomRightSlotArea.OnItemDetached -= OnRightItemDetached;
            }
        }

        public void SetLeftAreaState(bool bActive)
        {
            if (roomLeftSlotArea)
            {
                // Passes false as ToggleArea's second argument, unlike the true used elsewhere in
                // these rooms.
                roomLeftSlotArea.ToggleArea(bActive ? ObjectState.Active : ObjectState.InActive, false);
            }
        }

        public void SetRightAreaState(bool bActive)
        {
            if (roomRightSlotArea)
            {
                roomRightSlotArea.ToggleArea(bActive ? ObjectState.Active : ObjectState.InActive, false);
            }
        }

        public bool GetLeftAreaHaveChild()
        {
            // Reports any possessed object in the left slot; false when no left slot is assigned.
            return roomLeftSlotArea != null && roomLeftSlotArea.PossessedObjects.Count > 0;
        }

        public bool GetRightAreaHaveChild()
        {
            return roomRightSlotArea != null && roomRightSlotArea.PossessedObjects.Count > 0;
        }

        void OnLeftItemAttached(ActionAreaAttach area, ItemDraggable item)
        {
            PetResortHotelRoomNormal room = item as PetResortHotelRoomNormal;
            if(room != null)
            {
                // The attached room's right side would face this room, so that slot is switched
                // off while the room sits on the left.
                room.SetRightAreaState(false);
            }
        }

        void OnLeftItemDetached(ActionAreaAttach area, ItemDraggable item)
        {
            PetResortHotelRoomNormal room = item as PetResortHotelRoomNormal;
            if (room != null)
            {
                // Detaching reverses the attach step by switching the detached room's right slot
                // back on.
                room.SetRightAreaState(true);
            }
        }

        void OnRightItemAttached(ActionAreaAttach area, ItemDraggable item)
        {
            PetResortHotelRoomNormal room = item as PetResortHotelRoomNormal;
            if (room != null)
            {
                // Mirror of the left case: a room on the right loses its left slot while attached.
                room.SetLeftAreaState(false);
            }
        }

        void OnRightItemDetached(ActionAreaAttach area, ItemDraggable item)
        {
            PetResortHotelRoomNormal room = item as PetResortHotelRoomNormal;
            if (room != null)
            {
                // Detaching switches the detached room's left slot back on.
                room.SetLeftAreaState(true);
            }
        }
    }
}
