// Tests: J20 dressing an animal, a hat dropped on its head is worn, clothes dropped on its body are put on
// (the old ones come off into its hand), a hair cutter and a hair spray held over its hair change the hair.
using DRATEREX.Town.Core;
using SVGImporter;
using TownHost;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class AnimalDressTests
    {
        [Fact]
        public void HatDroppedOnTheHeadIsWornAndClothesAreSwapped()
        {
            using (AnimalWorld world = new AnimalWorld())
            {
                world.MakeFloor();
                Animal animal = world.MakeAnimal("Animal", new Vector2(0f, -0.5f));
                Vector3 hatPoint = animal.HatArea.transform.position;

                ItemHat hat = world.MakeHat("Hat", new Vector2(-5f, 0f), 1);
                Assert.Same(world.Hats[1], ((SVGRenderer)hat.Get("hatSVG")).vectorGraphics);

                System.Collections.Generic.List<AnimalFaceType> faces = new System.Collections.Generic.List<AnimalFaceType>();
                animal.AnimalVisual.OnFaceTypeChanged += faces.Add;
                world.Core.Drag(new Vector2(-5f, 0f), hatPoint);
                Assert.Contains(hat, animal.HatArea.PossessedObjects);
                Assert.Same(animal, hat.Parent);
                Assert.Equal(hatPoint.x, hat.transform.position.x, 1);
                Assert.Equal(hatPoint.y, hat.transform.position.y, 1);
                // Worn on the head: the animal is pleased for a second.
                Assert.Contains(AnimalFaceType.Happy, faces);

                // Clothes dropped on the body: the animal wears them, and the clothes item now
                // holds the animal's old costume, which lands in its free hand.
                ItemWearable shirt = world.Core.MakeItem<ItemWearable>("Shirt", new Vector2(5f, 0f), (go, w) =>
                    w.Set("costumeType", AnimalCostumeType.Costume2).Set("visual", go.Child("ShirtArt").AddComponent<SVGRenderer>())
                     .Set("hangerAttachPoint", go.Child("Hanger").transform));
                Vector3 torso = animal.ClothesArea.transform.position;
                world.Core.Drag(new Vector2(5f, 0f), torso);
                Assert.Equal(AnimalCostumeType.Costume2, animal.AnimalVisual.GetAnimalCostumeType());
                SVGRenderer bodyCloth = (SVGRenderer)animal.AnimalVisual.Get("bodyCloth");
                Assert.Same(world.Costumes[AnimalCostumeType.Costume2].GetBodyPart(AnimalPartType.Body), bodyCloth.vectorGraphics);
                Assert.Equal(AnimalCostumeType.None, shirt.CostumeType);
                Assert.Contains(shirt, animal.LeftHandArea.PossessedObjects);
                Assert.DoesNotContain(world.Core.World.Log, line => line.StartsWith("System."));
            }
        }

        [Fact]
        public void HairCutterAndSprayChangeTheHairWhileHeldOverIt()
        {
            using (AnimalWorld world = new AnimalWorld())
            {
                world.MakeFloor();
                Animal animal = world.MakeAnimal("Animal", new Vector2(0f, -0.5f));
                Vector3 hairArea = animal.AnimalVisual.transform.Find("Body/Head/HairArea").position;
                SVGRenderer frontHair = (SVGRenderer)animal.AnimalVisual.Get("frontHair");
                Assert.Same(world.Hair[AnimalHairType.HairStyle1].FrontHairSVG, frontHair.vectorGraphics);

                // A spray held over the hair tints it a little each frame, toward blue.
                ItemHairColorChanger spray = world.Core.MakeItem<ItemHairColorChanger>("Spray", new Vector2(-5f, 0f), (go, s) => s.Set("color", AnimalHairColorType.Blue));
                world.Core.DragTo(new Vector2(-5f, 0f), hairArea);
                Assert.Equal(AnimalHairColorType.Blue, animal.AnimalVisual.GetHairColor());
                Assert.True(frontHair.color.b > 0.8f && frontHair.color.r < 0.3f, "hair colour " + frontHair.color);
                world.Core.Release();

                // The cutter held over the hair cuts it off.
                ItemHairCutter cutter = world.Core.MakeItem<ItemHairCutter>("Cutter", new Vector2(5f, 0f));
                world.Core.Drag(new Vector2(5f, 0f), hairArea);
                Assert.Equal(AnimalHairType.Bald, animal.AnimalVisual.GetHairType());
                Assert.Null(frontHair.vectorGraphics);
                Assert.DoesNotContain(world.Core.World.Log, line => line.StartsWith("System."));
            }
        }
    }
}
