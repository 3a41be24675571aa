// Tests: the fairytale ride's bookcase restarts its toy's animation on each touch; the resort's poop bag tree keeps
// one bag hanging, refilled from its pool half a second after the bag is taken; the diving board makes a pet put on
// it jump into the mud pool (muddy, in the pool's area) after its one-second jump; the door room takes a pet only while
// its door is open (a tap opens it, the next closes it).
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Pets;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class PetsBookcaseTreeBoardTests
    {
        [Fact]
        public void EachTouchOnTheBookcaseRestartsItsToyFromTheFirstFrame()
        {
            PetsKit kit = new PetsKit();
            PetsAreas.BookcaseParts parts = null;
            Engine.Build(() => parts = PetsAreas.Bookcase(null, new Vector3(-4.5f, 4.4f, 0f)));
            parts.Bookcase.Initialize();
            // The toy animation does not play until the bookcase is touched.
            Assert.False(parts.Toy.isPlaying);

            kit.Tap(-4.5f, 4.4f);
            Assert.True(parts.Toy.isPlaying);
            TownTestKit.Wait(0.1f);
            float progress = parts.Toy.progress;
            // After 0.1 s the toy has moved past its first frame.
            Assert.True(progress > 0f);

            kit.Tap(-4.5f, 4.4f);
            Assert.True(parts.Toy.isPlaying);
            // A second touch while the toy plays sets its progress back below the earlier value,
            // so the animation restarts rather than carrying on.
            Assert.True(parts.Toy.progress < progress);
        }

        [Fact]
        public void ThePoopBagTreeHangsABagAndRefillsItFromItsPoolUntilThePoolIsEmpty()
        {
            PetsKit kit = new PetsKit();
            // The bags hang on the branch at (-3, 1) and are pooled at (-3, 8), where each bag
            // below is built.
            PetsAreas.PoopBagTreeParts tree = PetsAreas.PoopBagTree(null, new Vector3(-3f, 1f, 0f), new Vector3(-3f, 8f, 0f));
            tree.Tree.Initialize();
            // The floor's 4-unit width centred on x = 1 spans x from -1 to 3, so both drop points
            // later in this test fall on it.
            ActionAreaAttach floor = PetsAreas.Area<ActionAreaAttach>("Floor", null, new Vector3(1f, -2f, 0f), new Vector2(4f, 2f));
            floor.Initialize();
            PetResortPoopBagItem[] bags = new PetResortPoopBagItem[2];
            for (int i = 0; i < bags.Length; i++)
            {
                bags[i] = PetsAreas.PoopBag(null, new Vector3(-3f, 8f, 0f)).Bag;
                bags[i].ItemId = PetsAreas.PoopBagId;
                bags[i].Initialize();
                // ForceTriggerAction puts each bag into the pool without a drag and returns true
                // when the pool accepts it.
                Assert.True(tree.Pool.ForceTriggerAction(bags[i], new Vector3(-3f, 8f, 0f)));
            }

            kit.SceneInitialized();
            TownTestKit.Wait(1f);
            Assert.Equal(1, tree.Branch.PossessedObjects.Count);
            // After the scene is initialized and 1 s has passed, one of the two bags hangs on the
            // branch and one is left in the pool (2 = 1 + 1).
            Assert.Equal(1, tree.Pool.PossessedObjects.Count);

            // The bag taken off the branch: the next one hangs there half a second later; then the pool is empty.
            ItemDraggable first = tree.Branch.PossessedObjects[0] as ItemDraggable;
            // The hanging bag is dragged from the branch onto the floor at (2, -2).
            kit.Drag(new Vector3(-3f, 1f, 0f), new Vector3(2f, -2f, 0f));
            TownTestKit.Wait(1f);
            Assert.Contains(first, floor.PossessedObjects);
            Assert.Equal(1, tree.Branch.PossessedObjects.Count);
            Assert.DoesNotContain(first, tree.Branch.PossessedObjects);
            // The second bag now hangs on the branch, which leaves the pool empty.
            Assert.Empty(tree.Pool.PossessedObjects);

            // With the pool empty, taking the last bag leaves the branch bare, even after 1.5 s.
            kit.Drag(new Vector3(-3f, 1f, 0f), new Vector3(0f, -2f, 0f));
            TownTestKit.Wait(1.5f);
            Assert.Empty(tree.Branch.PossessedObjects);
        }

        [Fact]
        public void APetOnTheDivingBoardJumpsIntoTheMudPool()
        {
            PetsKit kit = new PetsKit("PoolDeck_Pool_DivingBoard");
            PetsAreas.Pool mud = PetsAreas.MudPool(null, new Vector3(-4f, 3.5f, 0f));
            mud.Owner.Initialize();
            PetsAreas.DivingBoardParts board = PetsAreas.DivingBoard(null, new Vector3(-2f, 3.5f, 0f), mud.Area);
            board.Board.Initialize();
            board.Landing.Initialize();
            ItemPet pet = PetsAreas.Pet("Dog", new Vector3(1f, -3f, 0f));
            pet.Initialize();

            // Unity's random generator is seeded so that any random choice during the jump is the
            // same on every run.
            UnityEngine.Random.InitState(8);
            kit.Drag(new Vector3(1f, -3f, 0f), new Vector3(-2f, 3.5f, 0f));
            TownTestKit.Wait(0.3f);
            Assert.Contains(pet, board.Board.PossessedObjects);
            // At 0.3 s the pet is on the board and not yet muddy.
            Assert.False(pet.PetVisual.HaveMud);

            // Three more seconds cover the one-second jump. The pet then leaves the board, lands
            // in the mud pool's area and is muddy.
            TownTestKit.Wait(3f);
            Assert.DoesNotContain(pet, board.Board.PossessedObjects);
            Assert.Contains(pet, mud.Area.PossessedObjects);
            Assert.True(pet.PetVisual.HaveMud);
        }

        [Fact]
        public void TheDoorRoomTakesAPetOnlyWhileATapHasOpenedItsDoor()
        {
            PetsKit kit = new PetsKit("HotelRoom_Door_Open", "HotelRoom_Door_Close");
            PetsAreas.DoorRoomParts room = PetsAreas.DoorRoom("DoorRoom", new Vector3(3f, -1.5f, 0f));
            room.Room.Initialize();
            ActionAreaAttach floor = PetsAreas.Area<ActionAreaAttach>("Floor", null, new Vector3(0f, -2f, 0f), new Vector2(10f, 2f));
            floor.Initialize();
            ItemPet pet = PetsAreas.Pet("Dog", new Vector3(-2f, -2f, 0f));
            pet.Initialize();
            // Before any tap the door is closed, so the inside area refuses the pet.
            Assert.False(room.Inside.CanItemTriggerArea(pet));

            kit.Tap(3f, -1.5f);
            Assert.True(kit.Playing("HotelRoom_Door_Open"));
            // The 1 s wait lets the door open before the pet is dragged in.
            TownTestKit.Wait(1f);
            kit.Drag(new Vector3(-2f, -2f, 0f), new Vector3(3f, -1.5f, 0f));
            TownTestKit.Wait(1f);
            Assert.Contains(pet, room.Inside.PossessedObjects);

            // The tap at (3.7, -0.9), still on the room, closes the door again.
            kit.Tap(3.7f, -0.9f);
            Assert.True(kit.Playing("HotelRoom_Door_Close"));
            // A newly made cat is refused once the door is closed.
            Assert.False(room.Inside.CanItemTriggerArea(PetsAreas.Pet("Cat", new Vector3(-4f, -2f, 0f))));
        }
    }
}
