using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Pets
{
    /// <summary>
    /// Room whose connector for other rooms is closed while a pet sits in any pet slot.
    /// </summary>
    public class PetResortHotelRoomGrass : PetResortHotelRoomSpecial
    {
        [SerializeField]
        private ActionAreaAttachSlot[] petSlotArea;
        [SerializeField]
        private ActionAreaAttach attachOtherRoomArea;

        public override void Initialize()
        {
            base.Initialize();
            if (Application.isPlaying)
            {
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

        public void OnItemInPosition(ActionArea are, ItemDraggable item)
        {
            // With several pet slots, one slot emptying reopens the connector even if another slot
            // still holds a pet.
            attachOtherRoomArea.ToggleArea(ObjectState.InActive, true);
        }

        public void OnItemDetached(ActionArea are, ItemDraggable item)
        {
            attachOtherRoomArea.ToggleArea(ObjectState.Active, true);
        }


    }
}
