/*
 * Hanging special room of type HangTop or HangSide. Attaching to a room slot or room area marks it
 * as hung. A HangTop shows its decoration SVG, and a HangSide mirrors the decoration toward the
 * slot's side. Its animation then plays if any owned attach area holds something. Any other area
 * stops the animation and hides a HangTop's SVG. Drag start, detach and a pet leaving the slot
 * rewind the animation to frame 0. RestState also clears the hung flag.
 */
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    public class PetResortHotelRoomHang : PetResortHotelRoomSpecial
    {
        [SerializeField]
        private Transform specialSVG;
        [SerializeField]
        private Animation roomAnimation;
        [SerializeField]
        private ActionAreaAttach petSlotArea;

        private string aniamtionName;
        private bool isAttachOtherRooom;

        public override void Initialize()
        {
            base.Initialize();
            isAttachOtherRooom = false;
            if (Application.isPlaying)
            {
                petSlotArea.OnItemInPosition += OnItemInPosition;
                petSlotArea.OnItemDetached += OnItemDetached;

                // The clip name is cached for the time rewinds in RestState and OnItemDetached; it
                // is only set in play mode.
                aniamtionName = roomAnimation.clip.name;
            }

        }

        public override void Reset()
        {
            base.Reset();

            petSlotArea.OnItemInPosition -= OnItemInPosition;
            petSlotArea.OnItemDetached -= OnItemDetached;
        }

        protected override void HandleOnDragStartSpecificActions()
        {
            base.HandleOnDragStartSpecificActions();

            RestState();
        }

        public override void OnDetachedFromArea(ActionArea area)
        {
            base.OnDetachedFromArea(area);
            RestState();
        }

        private void OnItemInPosition(ActionAreaAttach area, ItemDraggable item)
        {
            // A pet entering the slot starts the animation only while the room is hung from
            // another room.
            if(isAttachOtherRooom){
                PlayAnimation();
            }
        }

        private void OnItemDetached(ActionAreaAttach area, ItemDraggable item)
        {
            // Setting time to 0 and calling Sample applies the first pose before Stop, so the room
            // does not freeze mid-motion.
            roomAnimation[aniamtionName].time = 0;
            roomAnimation.Sample();
            roomAnimation.Stop();
        }

        protected override void TriggerAreaState(ActionArea area)
        {
            base.TriggerAreaState(area);

            PetResortHotelRoomAreaSlot slotArea = area as PetResortHotelRoomAreaSlot;

            // Areas that are neither a room slot nor a plain room area count as not hung. The
            // early return leaves isAttachOtherRooom unchanged.
            if (slotArea == null && (area is PetResortHotelRoomArea) == false)
            {
                roomAnimation.Stop();
                if (roomType == SpecialRoomTypeEnum.HangTop)
                {
                    specialSVG.gameObject.SetActive(false);
                }

                return;
            }

            isAttachOtherRooom = true;

            switch (roomType)
            {
                case SpecialRoomTypeEnum.HangTop:
                    // slotArea is null when the area is a plain room area, so HangTopRoom gets a
                    // null argument in that case and HangSideRoom is skipped.
                    HangTopRoom(slotArea);
                    break;

                case SpecialRoomTypeEnum.HangSide:
                    if (slotArea != null)
                    {
                        HangSideRoom(slotArea);
                    }
                    break;
            }


            PlayAnimation();
        }

        void HangSideRoom(PetResortHotelRoomAreaSlot slotArea)
        {
            if (slotArea.DirectionType == DirectionTypeEnum.Left)
            {
                specialSVG.localScale = Vector3.one;
            }
            else if (slotArea.DirectionType == DirectionTypeEnum.Right)
            {
                // An x scale of −1 mirrors the decoration for a right-hand slot. Left restores
                // normal scale, and other directions leave the scale unchanged.
                specialSVG.localScale = new Vector3(-1, 1, 1);
            }
        }

        void HangTopRoom(PetResortHotelRoomAreaSlot slotArea)
        {
            specialSVG.gameObject.SetActive(true);
        }

        private void PlayAnimation()
        {
            for (int i = 0; i < ownedAreas.Count; i++)
            {
                ActionAreaAttach slot = ownedAreas[i] as ActionAreaAttach;
                // The animation plays if at least one owned attach area holds an object; empty
                // rooms stay still.
                if (slot != null && slot.PossessedObjects.Count > 0)
                {
                    roomAnimation.Play();
                    break;
                }
            }
        }

        private void RestState()
        {
            if (roomType == SpecialRoomTypeEnum.HangTop)
            {
                specialSVG.gameObject.SetActive(true);
            }

            roomAnimation[aniamtionName].time = 0;
            roomAnimation.Sample();
            roomAnimation.Stop();

            isAttachOtherRooom = false;
        }
    }
}
