// Tests: J28 pet resort poop, a poop bag carried over a poop scoops it up and wraps itself; the wrapped state is saved.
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
    public class PetResortPoopTests
    {
        [Fact]
        public void CarryingThePoopBagOverAPoopScoopsItAndWrapsTheBag()
        {
            PetsKit kit = new PetsKit("PetResort_Poop_Wrap");
            // The lawn sits at the origin, with its poop at (2, 0).
            PetsAreas.PoopLawnParts lawnParts = PetsAreas.PoopLawn(null, Vector3.zero, new Vector3(2f, 0f, 0f));
            SaveableObjectStatic lawn = lawnParts.Lawn;
            ActionAreaAttach floor = lawnParts.Floor;
            ItemDraggable poop = lawnParts.Poop;
            lawn.Initialize();
            // Before any drag, the poop belongs to the lawn's floor area.
            Assert.Contains(poop, floor.PossessedObjects);

            PetsAreas.PoopBagParts bagParts = PetsAreas.PoopBag(null, new Vector3(-3f, 0f, 0f));
            PetResortPoopBagItem bag = bagParts.Bag;
            GameObject unpacked = bagParts.Unpacked;
            GameObject packed = bagParts.Packed;
            ActionAreaAttach bagInside = bagParts.Inside;
            bag.Initialize();
            Assert.False(bag.Packed);

            // The bag is carried from its start at (-3, 0) to the poop's position (2, 0).
            kit.Drag(new Vector3(-3f, 0f, 0f), new Vector3(2f, 0f, 0f), 10);
            TownTestKit.Wait(1f);

            // The poop moves from the floor into the bag's inside area. Once the bag is wrapped,
            // it shows the packed art, hides the unpacked art and switches the inside area off.
            Assert.DoesNotContain(poop, floor.PossessedObjects);
            Assert.Contains(poop, bagInside.PossessedObjects);
            Assert.True(bag.Packed);
            Assert.True(packed.activeSelf);
            Assert.False(unpacked.activeSelf);
            Assert.False(bagInside.gameObject.activeSelf);
            Assert.True(kit.Playing("PetResort_Poop_Wrap"));

            // The save data is put through a round trip before Packed is read, so the check covers
            // what a stored save would hold.
            PoopBagSaveData saved = (PoopBagSaveData)TownTestKit.RoundTrip(bag.GetSaveData());
            Assert.True(saved.Packed);
            // ResetData clears Packed, so it is ApplySaveData alone that restores the packed
            // state, visuals included.
            bag.ResetData();
            Assert.False(bag.Packed);
            bag.ApplySaveData(saved);
            Assert.True(bag.Packed);
            Assert.True(packed.activeSelf);
        }
    }
}
