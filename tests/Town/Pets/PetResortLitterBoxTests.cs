// Tests: J28 pet resort litter box, a pet put in the litter box poops, and the poop drops into the litter beneath.
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Pets;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class PetResortLitterBoxTests
    {
        [Fact]
        public void APetPutInTheLitterBoxPoopsIntoTheLitter()
        {
            PetsKit kit = new PetsKit();
            // The item pool adds its items' sounds to the item sound manager's custom list.
            kit.ItemSounds.gameObject.Child("Custom").AddComponent<SoundList>();
            Resources.Register(TownPrefabs.ItemPath(PetsAreas.PoopId), Engine.BuildAsset(() =>
            {
                ItemDraggable prefab = PetsAreas.Poop(null, Vector3.zero);
                prefab.ItemId = PetsAreas.PoopId;
                return prefab.gameObject;
            }));
            PetsAreas.LitterBoxParts box = PetsAreas.LitterBox(null, new Vector3(-2f, 1f, 0f));
            box.Box.Initialize();

            ItemPet pet = PetsAreas.Pet("Dog", new Vector3(2f, -2f, 0f));
            pet.Initialize();
            // A pet's poops are pooled when its data is applied, as a load does.
            pet.ApplySaveData(TownTestKit.RoundTrip(pet.GetSaveData()));
            Assert.Empty(box.Litter.PossessedObjects);

            kit.Drag(new Vector3(2f, -2f, 0f), new Vector3(-2f, 1f, 0f));
            TownTestKit.Wait(1.5f);
            Assert.Contains(pet, box.Area.PossessedObjects);
            Assert.Single(box.Litter.PossessedObjects);
            Assert.IsType<ItemPetPoop>(box.Litter.PossessedObjects[0]);
        }
    }
}
