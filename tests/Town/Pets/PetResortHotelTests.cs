// Tests: J28 pet resort hotel, a room dropped on another room's side slot joins the stack and closes its own
// facing slot; taken off again, the slot opens.
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class PetResortHotelTests
    {
        /// <summary>
        /// Builds a hotel room at the given position and initializes it before returning it, so
        /// each test gets a room ready to take drags.
        /// </summary>
        private static PetResortHotelRoomNormal Room(PetsKit kit, string name, Vector3 position)
        {
            PetResortHotelRoomNormal room = PetsAreas.HotelRoom(name, position);
            room.Initialize();
            return room;
        }

        [Fact]
        public void ARoomDroppedOnTheRightSlotJoinsTheStackAndClosesItsLeftSlot()
        {
            PetsKit kit = new PetsKit("PetResort_PetHouse_Attach");
            PetResortHotelRoomNormal first = Room(kit, "RoomA", new Vector3(-4f, 2f, 0f));
            PetResortHotelRoomNormal second = Room(kit, "RoomB", new Vector3(2f, -3f, 0f));
            kit.SceneInitialized();
            // Both slot areas are private fields and are read through Get by name.
            ActionAreaAttach firstRight = (ActionAreaAttach)first.Get("roomRightSlotArea");
            ActionAreaAttach secondLeft = (ActionAreaAttach)second.Get("roomLeftSlotArea");

            // The second room is dragged from its own spot to (-0.5, 2), just right of the first
            // room at (-4, 2), which is over the first room's right slot.
            kit.Drag(new Vector3(2f, -3f, 0f), new Vector3(-0.5f, 2f, 0f));
            TownTestKit.Wait(1.5f);

            Assert.Contains(second, firstRight.PossessedObjects);
            Assert.True(first.GetRightAreaHaveChild());
            Assert.Same(first, second.GetParentRoot());
            // The room snaps to (1, 2), set by the slot rather than by the drop point at x = -0.5.
            Assert.Equal(1f, second.transform.position.x, 2);
            Assert.Equal(2f, second.transform.position.y, 2);
            // The second room's left slot faces the first room, so it is switched to InActive
            // while the rooms are joined.
            Assert.Equal(ObjectState.InActive, secondLeft.CurrentState);
            Assert.True(kit.Playing("PetResort_PetHouse_Attach"));

            // The drag starts from the snapped spot (1, 2) and ends far below. Once the room is
            // off the stack, its left slot is Active again.
            kit.Drag(new Vector3(1f, 2f, 0f), new Vector3(3f, -3f, 0f));
            TownTestKit.Wait(1f);
            Assert.DoesNotContain(second, firstRight.PossessedObjects);
            Assert.Equal(ObjectState.Active, secondLeft.CurrentState);
        }
    }
}
