// Tests: J28 pet resort, the pet carrier opened and closed by a tap with its open flag saved; a pet muddied in the
// mud pool and washed, with a splash, in the swimming pool.
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Pets;
using TownHost;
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
            PetResortPetBoxItem box = kit.Item<PetResortPetBoxItem>("PetBox", new Vector3(1f, 1f, 0f));
            GameObject open = box.gameObject.Child("Open");
            GameObject closed = box.gameObject.Child("Closed");
            ActionAreaAttach petArea = kit.Make<ActionAreaAttach>("PetArea", box.gameObject);
            box.Set("openObject", open).Set("closeObject", closed).Set("petArea", petArea);
            box.Initialize();
            Assert.True(open.activeSelf);
            Assert.True(petArea.gameObject.activeSelf);

            kit.Tap(1f, 1f);
            Assert.False(open.activeSelf);
            Assert.True(closed.activeSelf);
            Assert.False(petArea.gameObject.activeSelf);

            PetResortPetBoxSaveData saved = (PetResortPetBoxSaveData)PetsKit.RoundTrip(box.GetSaveData());
            Assert.False(saved.isOpen);

            kit.Tap(1f, 1f);
            Assert.True(open.activeSelf);
            Assert.True(petArea.gameObject.activeSelf);

            box.ApplySaveData(saved);
            Assert.False(open.activeSelf);
            Assert.True(closed.activeSelf);
        }
            private static ActionAreaAttach PoolArea(PetsKit kit, SaveableObjectStatic owner, Vector3 position)
        {
            ActionAreaAttach area = kit.Make<ActionAreaAttach>(owner.name + "Area", owner.gameObject);
            area.transform.position = position;
            area.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            area.gameObject.layer = PetsKit.AreaLayer;
            area.Set("itemsSortingMode", System.Enum.Parse(area.Get("itemsSortingMode").GetType(), "Manual"));
            owner.Set("ownedAreas", new System.Collections.Generic.List<ActionArea> { area });
            return area;
        }

        [Fact]
        public void APetDroppedInTheMudPoolGetsMuddyAndTheSwimmingPoolWashesItWithASplash()
        {
            PetsKit kit = new PetsKit("SwimmingPool_WaterSplash");
            PetResortMudPool mudPool = PetsKit.StaticId(kit.Make<PetResortMudPool>("MudPool"), "mudpool");
            ActionAreaAttach mudArea = PoolArea(kit, mudPool, new Vector3(-3f, 2f, 0f));
            mudPool.Set("poolArea", mudArea);
            mudPool.Initialize();

            PetResortSwimmingPool swimmingPool = PetsKit.StaticId(kit.Make<PetResortSwimmingPool>("SwimmingPool"), "swimmingpool");
            ActionAreaAttach water = PoolArea(kit, swimmingPool, new Vector3(3f, 2f, 0f));
            DRATEREX.Town.Holiday.HolidaySplashEffect splash = null;
            Engine.Build(() =>
            {
                splash = kit.Make<DRATEREX.Town.Holiday.HolidaySplashEffect>("Splash");
                GameObject splashPrefab = Engine.BuildAsset(() =>
                {
                    GameObject fx = new GameObject("SplashFX");
                    fx.AddComponent<ParticleSystem>();
                    return fx;
                });
                splash.Set("effectPrefab", splashPrefab).Set("poolSize", 2);
            });
            swimmingPool.Set("swimmingArea", new[] { water }).Set("effect", splash);
            swimmingPool.Initialize();

            ItemPet pet = kit.Pet("Dog", new Vector3(0f, -2f, 0f));
            pet.Initialize();
            Assert.False(pet.PetVisual.HaveMud);

            kit.Drag(new Vector3(0f, -2f, 0f), new Vector3(-3f, 2f, 0f));
            PetsKit.Run(1f);
            Assert.Contains(pet, mudArea.PossessedObjects);
            Assert.True(pet.PetVisual.HaveMud);
            Assert.True(((PetSaveData)PetsKit.RoundTrip(pet.GetSaveData())).HaveMud);

            kit.Drag(pet.transform.position, new Vector3(3f, 2f, 0f));
            PetsKit.Run(1f);
            Assert.Contains(pet, water.PossessedObjects);
            Assert.False(pet.PetVisual.HaveMud);
            Assert.True(kit.Playing("SwimmingPool_WaterSplash"));
        }
    }
}
