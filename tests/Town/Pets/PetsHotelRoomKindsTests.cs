// Tests: the resort's room kinds: the grass room's connector takes no room while a pet is in it; the hang room swings
// only while it hangs from the hotel room wall with a pet inside; the rectangle room's water washes a muddy pet and its
// attach end flips to the side of the slot it lands on.
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Pets;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    /// <summary>
    /// The "Engine" collection keeps xUnit from running these tests in parallel with other classes
    /// in that collection, since each one resets the shared world through PetsKit.
    /// </summary>
    [Collection("Engine")]
    public class PetsHotelRoomKindsTests
    {
        /// <summary>
        /// A wide attach area at y = -3. Pets, rooms and the hang room start on it and are dragged
        /// back to it, so its y is the height every "put it down" drag in these tests aims at.
        /// </summary>
        private static ActionAreaAttach Floor()
        {
            ActionAreaAttach floor = PetsAreas.Area<ActionAreaAttach>("Floor", null, new Vector3(0f, -3f, 0f), new Vector2(12f, 2f));
            floor.Initialize();
            return floor;
        }

        [Fact]
        public void APetInTheGrassRoomClosesItsConnectorToOtherRooms()
        {
            PetsKit kit = new PetsKit("PetResort_PetHouse_Attach");
            PetsAreas.GrassRoomParts grass = PetsAreas.GrassRoom("Grass", new Vector3(-3f, 1f, 0f));
            grass.Room.Initialize();
            PetResortHotelRoomNormal other = PetsAreas.HotelRoom("Other", new Vector3(3f, -3f, 0f));
            other.Initialize();
            ActionAreaAttach floor = Floor();
            ItemPet pet = PetsAreas.Pet("Dog", new Vector3(-1f, -3f, 0f));
            pet.Initialize();
            // Raised only after every area and the pet are initialized, in the order a scene load
            // ends.
            kit.SceneInitialized();

            // The drop point is the grass room's own position, so the pet lands in the room's pet
            // slot.
            kit.Drag(new Vector3(-1f, -3f, 0f), new Vector3(-3f, 1f, 0f));
            TownTestKit.Wait(1f);
            Assert.Contains(pet, grass.PetSlot.PossessedObjects);
            // While the pet is inside, the connector is switched off. That is why the next drop at
            // x = -2.3, on the connector, leaves the other room unattached.
            Assert.Equal(ObjectState.InActive, grass.Connector.CurrentState);
            kit.Drag(new Vector3(3f, -3f, 0f), new Vector3(-2.3f, 1f, 0f));
            TownTestKit.Wait(1f);
            Assert.DoesNotContain(other, grass.Connector.PossessedObjects);

            // The pet is picked up 0.6 below the room's centre, where it sits once it is in the
            // slot.
            kit.Drag(new Vector3(-3f, 0.4f, 0f), new Vector3(-1f, -3f, 0f));
            TownTestKit.Wait(1f);
            Assert.Equal(ObjectState.Active, grass.Connector.CurrentState);
            // The other room is picked up wherever the refused drop left it, not at its start
            // point.
            kit.Drag(other.transform.position, new Vector3(-2.3f, 1f, 0f));
            TownTestKit.Wait(1f);
            Assert.Contains(other, grass.Connector.PossessedObjects);
            // The connector sets the room at x = 1.2, not at the -2.3 drop point, compared to 2
            // decimal places.
            Assert.Equal(1.2f, other.transform.position.x, 2);
        }

        [Fact]
        public void TheHangRoomSwingsOnlyWhileHangingFromTheWallWithAPetInside()
        {
            PetsKit kit = new PetsKit("PetResort_PetHouse_Attach");
            PetsAreas.HangRoomParts hang = PetsAreas.HangRoom("Hang", new Vector3(-3f, -3f, 0f));
            hang.Room.Initialize();
            PetResortHotelRoomArea wall = PetsAreas.HotelRoomWall(null, new Vector3(3f, 2f, 0f));
            wall.Initialize();
            ActionAreaAttach floor = Floor();
            ItemPet pet = PetsAreas.Pet("Dog", new Vector3(1f, -3f, 0f));
            pet.Initialize();
            kit.SceneInitialized();

            kit.Drag(new Vector3(1f, -3f, 0f), new Vector3(-3f, -3f, 0f));
            TownTestKit.Wait(1f);
            Assert.Contains(pet, hang.PetSlot.PossessedObjects);
            // With a pet inside but the room standing on the floor, the swing does not start.
            Assert.False(hang.Swing.isPlaying);

            kit.Drag(new Vector3(-3f, -3.6f, 0f), new Vector3(1f, -3f, 0f));
            TownTestKit.Wait(1f);
            // The now empty room is carried to the wall's position. The assertions below show it
            // hangs there but still does not swing.
            kit.Drag(new Vector3(-3f, -3f, 0f), new Vector3(3f, 2f, 0f));
            TownTestKit.Wait(1f);
            Assert.Contains(hang.Room, wall.PossessedObjects);
            Assert.False(hang.Swing.isPlaying);

            // The pet's target is worked out from the room's current position, because the room
            // has moved to the wall. The longer wait lets the swing start.
            kit.Drag(new Vector3(1f, -3f, 0f), hang.Room.transform.position + PetsAreas.PetSlotOffset);
            TownTestKit.Wait(2f);
            Assert.Contains(pet, hang.PetSlot.PossessedObjects);
            Assert.True(hang.Swing.isPlaying);
            // The hook is shown while the room hangs with a pet inside.
            Assert.True(hang.Hook.gameObject.activeSelf);

            // The pet is picked up 0.7 below the room's centre. Taking it out stops the swing even
            // though the room still hangs.
            kit.Drag(hang.Room.transform.position + new Vector3(0f, -0.7f, 0f), new Vector3(1f, -3f, 0f));
            TownTestKit.Wait(1f);
            Assert.False(hang.Swing.isPlaying);
        }

        [Fact]
        public void TheRectangleRoomsWaterWashesAMuddyPetAndItsAttachEndFlips()
        {
            // The splash sound is registered as well as the attach sound, for the rectangle room's
            // water.
            PetsKit kit = new PetsKit("PetResort_PetHouse_Attach", "SwimmingPool_WaterSplash");
            PetsAreas.Pool mud = PetsAreas.MudPool(null, new Vector3(-4f, 2f, 0f));
            mud.Owner.Initialize();
            PetsAreas.RectangleRoomParts rectangle = PetsAreas.RectangleRoom("Rectangle", new Vector3(3f, 2f, 0f));
            rectangle.Room.Initialize();
            ActionAreaAttach floor = Floor();
            ItemPet pet = PetsAreas.Pet("Dog", new Vector3(1f, -3f, 0f));
            pet.Initialize();
            kit.SceneInitialized();

            kit.Drag(new Vector3(1f, -3f, 0f), new Vector3(-4f, 2f, 0f));
            TownTestKit.Wait(1f);
            // The mud pool at (-4, 2) dirties the pet before it is carried into the rectangle.
            Assert.True(pet.PetVisual.HaveMud);
            kit.Drag(new Vector3(-4f, 2f, 0f), new Vector3(3f, 2f, 0f));
            TownTestKit.Wait(1f);
            Assert.Contains(pet, rectangle.Water.PossessedObjects);
            // Being possessed by the water area is what clears the mud.
            Assert.False(pet.PetVisual.HaveMud);

            // Landing right of a room's right slot (at 1.5), the rectangle hangs there by its right end (2.5 out).
            PetResortHotelRoomNormal room = PetsAreas.HotelRoom("Room", new Vector3(-2f, -3f, 0f));
            // The room is added after SceneInitialized was raised, and only its own Initialize is
            // called.
            room.Initialize();
            // The rectangle is grabbed at x = 3.9, right of its centre at 3, and dropped at 2.6,
            // right of the slot.
            kit.Drag(new Vector3(3.9f, 2f, 0f), new Vector3(2.6f, -3f, 0f));
            TownTestKit.Wait(1f);
            // The slot is fetched from the room by field name.
            Assert.Contains(rectangle.Room, ((ActionAreaAttach)room.Get("roomRightSlotArea")).PossessedObjects);
            Assert.Equal(4f, rectangle.Room.transform.position.x, 2);
            // Only the end on the slot's side stays visible.
            Assert.False(rectangle.Left.gameObject.activeSelf);
            Assert.True(rectangle.Right.gameObject.activeSelf);
        }
    }
}
