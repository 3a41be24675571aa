// Tests: J28 pet resort, the pet carrier opened and closed by a tap with its open flag saved, taking a pet only while open; a pet muddied in the
// mud pool and washed, with a splash, in the swimming pool.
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
    public class PetResortTests
    {
        [Fact]
        public void TappingThePetBoxClosesItAndTheSavedFlagComesBack()
        {
            PetsKit kit = new PetsKit();
            PetsAreas.PetBoxParts parts = PetsAreas.PetBox(null, new Vector3(1f, 1f, 0f));
            PetResortPetBoxItem box = parts.Box;
            GameObject open = parts.Open;
            GameObject closed = parts.Closed;
            ActionAreaAttach petArea = parts.PetArea;
            box.Initialize();
            // The box starts open, with its pet area active.
            Assert.True(open.activeSelf);
            Assert.True(petArea.gameObject.activeSelf);

            // A tap on the box at (1, 1) closes it and switches off the pet area.
            kit.Tap(1f, 1f);
            Assert.False(open.activeSelf);
            Assert.True(closed.activeSelf);
            Assert.False(petArea.gameObject.activeSelf);

            // The save is taken while the box is closed, so isOpen is false.
            PetResortPetBoxSaveData saved = (PetResortPetBoxSaveData)TownTestKit.RoundTrip(box.GetSaveData());
            Assert.False(saved.isOpen);

            // A second tap opens the box again, so the load below has to change a live state and
            // not just match it.
            kit.Tap(1f, 1f);
            Assert.True(open.activeSelf);
            Assert.True(petArea.gameObject.activeSelf);

            // Applying the closed save closes the box even though it is open now, and the art
            // follows.
            box.ApplySaveData(saved);
            Assert.False(open.activeSelf);
            Assert.True(closed.activeSelf);
        }
        [Fact]
        public void APetGoesIntoTheOpenPetBoxButNotIntoTheClosedOne()
        {
            PetsKit kit = new PetsKit();
            PetsAreas.PetBoxParts parts = PetsAreas.PetBox(null, new Vector3(1f, 1f, 0f));
            parts.Box.Initialize();
            ItemPet dog = PetsAreas.Pet("Dog", new Vector3(-3f, -2f, 0f));
            ItemPet cat = PetsAreas.Pet("Cat", new Vector3(3f, -2f, 0f));
            dog.Initialize();
            cat.Initialize();

            // The tap first closes the box, so the dog dropped near it at (1.3, 1.3) is refused.
            kit.Tap(1f, 1f);
            kit.Drag(new Vector3(-3f, -2f, 0f), new Vector3(1.3f, 1.3f, 0f));
            TownTestKit.Wait(1f);
            Assert.DoesNotContain(dog, parts.PetArea.PossessedObjects);

            // A tap at (0.6, 0.6), still on the box, opens it again, and the cat dropped at its
            // centre is taken.
            kit.Tap(0.6f, 0.6f);
            kit.Drag(new Vector3(3f, -2f, 0f), new Vector3(1f, 1f, 0f));
            TownTestKit.Wait(1f);
            Assert.Contains(cat, parts.PetArea.PossessedObjects);
        }

        [Fact]
        public void APetDroppedInTheMudPoolGetsMuddyAndTheSwimmingPoolWashesItWithASplash()
        {
            PetsKit kit = new PetsKit("SwimmingPool_WaterSplash");
            // The mud pool is built at (-3, 2), left of the swimming pool at (3, 2).
            PetsAreas.Pool mud = PetsAreas.MudPool(null, new Vector3(-3f, 2f, 0f));
            ActionAreaAttach mudArea = mud.Area;
            mud.Owner.Initialize();

            PetsAreas.Pool swimming = null;
            // Built as a scene loads: the splash wakes once its fields are set.
            Engine.Build(() => swimming = PetsAreas.SwimmingPool(null, new Vector3(3f, 2f, 0f)));
            ActionAreaAttach water = swimming.Area;
            swimming.Owner.Initialize();

            ItemPet pet = PetsAreas.Pet("Dog", new Vector3(0f, -2f, 0f));
            pet.Initialize();
            Assert.False(pet.PetVisual.HaveMud);

            // The pet is dragged from (0, -2) into the mud pool.
            kit.Drag(new Vector3(0f, -2f, 0f), new Vector3(-3f, 2f, 0f));
            TownTestKit.Wait(1f);
            Assert.Contains(pet, mudArea.PossessedObjects);
            Assert.True(pet.PetVisual.HaveMud);
            // HaveMud is also carried in the pet's save data, read back after a round trip.
            Assert.True(((PetSaveData)TownTestKit.RoundTrip(pet.GetSaveData())).HaveMud);

            // The drag starts from wherever the pet landed in the mud pool. Landing in the
            // swimming pool clears the mud and plays the splash.
            kit.Drag(pet.transform.position, new Vector3(3f, 2f, 0f));
            TownTestKit.Wait(1f);
            Assert.Contains(pet, water.PossessedObjects);
            Assert.False(pet.PetVisual.HaveMud);
            Assert.True(kit.Playing("SwimmingPool_WaterSplash"));
        }
    }
}
