// Tests: J28 pet resort poop, a poop bag carried over a poop scoops it up and wraps itself; the wrapped state is saved.
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using TownHost;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class PetResortPoopTests
    {
        private static T Area<T>(PetsKit kit, string name, GameObject parent, Vector3 position, Vector2 size) where T : ActionAreaAttach
        {
            T area = kit.Make<T>(name, parent);
            area.transform.position = position;
            area.gameObject.AddComponent<BoxCollider2D>().size = size;
            area.gameObject.layer = PetsKit.AreaLayer;
            area.Set("itemsSortingMode", System.Enum.Parse(area.Get("itemsSortingMode").GetType(), "Manual"));
            return area;
        }

        [Fact]
        public void CarryingThePoopBagOverAPoopScoopsItAndWrapsTheBag()
        {
            PetsKit kit = new PetsKit("PetResort_Poop_Wrap");
            SaveableObjectStatic lawn = PetsKit.StaticId(kit.Make<SaveableObjectStatic>("Lawn"), "lawn");
            ActionAreaAttach floor = Area<ActionAreaAttach>(kit, "LawnFloor", lawn.gameObject, new Vector3(0f, 0f, 0f), new Vector2(12f, 6f));
            lawn.Set("ownedAreas", new List<ActionArea> { floor });

            ItemDraggable poop = kit.Item<ItemDraggable>("Poop", new Vector3(2f, 0f, 0f), floor.gameObject);
            PetResortPoopBagHoverArea poopHover = Area<PetResortPoopBagHoverArea>(kit, "PoopBagHover", poop.gameObject, poop.transform.position, new Vector2(1f, 1f));
            poop.Set("ownedAreas", new List<ActionArea> { poopHover });
            lawn.Initialize();
            Assert.Contains(poop, floor.PossessedObjects);

            PetResortPoopBagItem bag = kit.Item<PetResortPoopBagItem>("PoopBag", new Vector3(-3f, 0f, 0f));
            GameObject unpacked = bag.gameObject.Child("Unpacked");
            GameObject packed = bag.gameObject.Child("Packed");
            ActionAreaAttach bagInside = Area<ActionAreaAttach>(kit, "BagInside", bag.gameObject, bag.transform.position, new Vector2(1f, 1f));
            bag.Set("unpackObject", unpacked).Set("packObject", packed).Set("poopArea", bagInside)
               .Set("ownedAreas", new List<ActionArea> { bagInside });
            bag.Initialize();
            Assert.False(bag.Packed);

            kit.Drag(new Vector3(-3f, 0f, 0f), new Vector3(2f, 0f, 0f), 10);
            PetsKit.Run(1f);

            Assert.DoesNotContain(poop, floor.PossessedObjects);
            Assert.Contains(poop, bagInside.PossessedObjects);
            Assert.True(bag.Packed);
            Assert.True(packed.activeSelf);
            Assert.False(unpacked.activeSelf);
            Assert.False(bagInside.gameObject.activeSelf);
            Assert.True(kit.Playing("PetResort_Poop_Wrap"));

            PoopBagSaveData saved = (PoopBagSaveData)PetsKit.RoundTrip(bag.GetSaveData());
            Assert.True(saved.Packed);
            bag.ResetData();
            Assert.False(bag.Packed);
            bag.ApplySaveData(saved);
            Assert.True(bag.Packed);
            Assert.True(packed.activeSelf);
        }
    }
}
