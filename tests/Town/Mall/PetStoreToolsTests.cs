// Tests: issue 14, the Mall pet store's other tools, entered as the host enters it (--game Mall --scene PetStore)
// and driven by the README's input lines: the wrapped food opens on a tap; the bubble blower, hair dryer and comb
// run; toys and the thermometer are held in the pet's mouth; the pet plays with the wool ball; food goes into the
// bowl and the bowl's food is eaten; the carrier's door lets the pet in; the medicine bag's lid opens on its
// syringe; the pet wears a hat, glasses and a necklace; the shovel scoops the pet's poop into the poop bin, and a tap clears a poop.
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using DRATEREX.Town.Street;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class PetStoreToolsTests
    {
        /// <summary>The pet food of the food type given (the wrapped packet and the open one are the same item).</summary>
        private static ItemPetFood Food(FoodItemTypes type)
        {
            foreach (ItemPetFood food in Object.FindObjectsOfType<ItemPetFood>())
            {
                if (food.FoodType == type) return food;
            }
            return null;
        }

        private static ItemPet Pet()
        {
            return Object.FindObjectOfType<ItemPet>();
        }

        [Fact]
        public void TheWrappedPetFoodOpensOnATap()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                ItemPetFood food = Food(FoodItemTypes.PetFoodWrapped);
                Assert.Equal(FoodItemTypes.PetFoodWrapped, food.FoodType);
                TownTestKit.Lines(MallAreas.UnwrapPetFoodLines);
                Assert.Equal(FoodItemTypes.PetFoodUnWrapped, food.FoodType);
                Assert.Equal("PetFoodUnWrapped", ((SVGImporter.SVGRenderer)food.Get("visual")).vectorGraphics.name);
            });
        }

        [Fact]
        public void TheBubbleBlowerTogglesOnTapsAndTheDryerAndCombRunWhileDragged()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                EffectController bubbles = (EffectController)TownTestKit.Item<MallPetStoreBubbleBlower>(MallAreas.BubbleBlowerId).Get("particle");
                TownTestKit.Lines(MallAreas.BubbleBlowerLines);
                Assert.True(bubbles.isPlaying());
                TownTestKit.Lines(MallAreas.BubbleBlowerLines);
                Assert.False(bubbles.isPlaying());

                MallPetStoreHairDryer dryer = TownTestKit.Item<MallPetStoreHairDryer>(MallAreas.HairDryerId);
                string[] lines = MallAreas.HairDryerLines.Split('\n');
                TownTestKit.Lines(string.Join("\n", lines, 0, lines.Length - 2));
                Assert.True(((EffectController)dryer.Get("particle")).isPlaying());
                Assert.True((bool)dryer.Get("isOn"));
                TownTestKit.Lines(string.Join("\n", lines, lines.Length - 2, 2));
                Assert.False((bool)dryer.Get("isOn"));

                ItemPetStoreTools comb = TownTestKit.Item<ItemPetStoreTools>(MallAreas.PetCombId);
                lines = MallAreas.PetCombLines.Split('\n');
                TownTestKit.Lines(string.Join("\n", lines, 0, lines.Length - 2));
                Assert.True((bool)comb.Get("IsDraggingOverPet"));
                Assert.Equal(ItemPetFaceType.Happy, Pet().PetVisual.GetPetFaceType());
                TownTestKit.Lines(string.Join("\n", lines, lines.Length - 2, 2));
                Assert.False((bool)comb.Get("IsDraggingOverPet"));
            });
        }

        [Fact]
        public void ThePetHoldsAToyOrTheThermometerInItsMouth()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                ActionAreaPetMouth mouth = Object.FindObjectOfType<ActionAreaPetMouth>();
                ItemPetThermometer thermometer = TownTestKit.Item<ItemPetThermometer>(MallAreas.ThermometerId);
                TownTestKit.Lines(MallAreas.ThermometerLines);
                Assert.Contains(thermometer, mouth.PossessedObjects);
                Assert.True((bool)((StreetSVGAnimator)thermometer.Get("animator")).Get("_isPlaying"));

            });
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                ItemPetToy bone = TownTestKit.Item<ItemPetToy>(MallAreas.ToyBoneId);
                TownTestKit.Lines(MallAreas.PetToyLines);
                Assert.Contains(bone, Object.FindObjectOfType<ActionAreaPetMouth>().PossessedObjects);
            });
        }
        [Fact]
        public void ThePetPlaysWithTheWoolBallAndSitsInTheCarrierBehindItsDoor()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                ItemPetWoolBall ball = Object.FindObjectOfType<ItemPetWoolBall>();
                ActionAreaAttach holder = (ActionAreaAttach)ball.Get("petHolder");
                // A fixed seed: the ball's random sway could else end a cycle, back at 0, at the moment it is read.
                Random.InitState(3);
                TownTestKit.Lines(MallAreas.WoolBallLines);
                Assert.Contains(Pet(), holder.PossessedObjects);
                Assert.True((bool)ball.Get("isPetAttached"));
                Assert.NotEqual(0f, ((Transform)ball.Get("horizontalContainer")).localPosition.x);
            });
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                PetCarrierSlot slot = Object.FindObjectOfType<PetCarrierSlot>();
                PetShopSmallDoorAnimation door = Object.FindObjectOfType<PetShopSmallDoorAnimation>();
                Transform hatPoint = (Transform)Pet().PetVisual.Get("hatAttachPointTransform");
                TownTestKit.Lines(MallAreas.PetCarrierLines);
                Assert.Contains(Pet(), slot.PossessedObjects);
                Assert.False(door.IsOpen());
                Assert.False(hatPoint.gameObject.activeSelf);
            });
        }

        [Fact]
        public void TheBowlShowsItsFoodAndThePetEatsItFromTheBowl()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                ItemPetFoodBowl bowl = Object.FindObjectOfType<ItemPetFoodBowl>();
                ItemPetFood food = Food(FoodItemTypes.PetFoodUnWrapped);
                GameObject bowlFood = ((SVGImporter.SVGRenderer)bowl.Get("foodSVG")).gameObject;
                Assert.False(bowlFood.activeSelf);
                TownTestKit.Lines(MallAreas.FoodBowlLines);
                Assert.Contains(food, ((ActionAreaAttach)bowl.Get("foodArea")).PossessedObjects);
                Assert.True(bowlFood.activeSelf);

                TownTestKit.Lines(MallAreas.BowlToMouthLines);
                Assert.DoesNotContain(bowl, Object.FindObjectOfType<ActionAreaPetMouth>().PossessedObjects);
                Assert.False(bowlFood.activeSelf);
                Assert.DoesNotContain(food, ((ActionAreaAttach)bowl.Get("foodArea")).PossessedObjects);
                Assert.Null(food.transform.parent);
            });
        }

        [Fact]
        public void TheMedicineBagsLidOpensOnItsSyringeWhichGoesBackIn()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                ItemPetMedicineBag bag = Object.FindObjectOfType<ItemPetMedicineBag>();
                DoorMechanism lid = (DoorMechanism)bag.Get("doorMechanism");
                ItemPetSyringe syringe = Object.FindObjectOfType<ItemPetSyringe>();
                Assert.False(lid.IsOpen);
                TownTestKit.Lines(MallAreas.MedicineBagLines);
                Assert.True(lid.IsOpen);
                TownTestKit.Lines(MallAreas.SyringeLines);
                Assert.NotEqual(bag, syringe.Parent);
                Assert.True(syringe.transform.position.y > -2f);
                ActionAreaAttach inside = (ActionAreaAttach)((List<ActionArea>)bag.Get("ownedAreas"))[0];
                TownTestKit.Lines(MallAreas.SyringeBackLines);
                Assert.Contains(syringe, inside.PossessedObjects);
            });
        }

        [Fact]
        public void ThePetWearsAHatGlassesAndANecklace()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                ItemPet pet = Pet();
                TownTestKit.Lines(MallAreas.PetHatLines);
                Assert.Contains(Object.FindObjectOfType<ItemHat>(), pet.HatArea.PossessedObjects);
                TownTestKit.Lines(MallAreas.PetGlassesLines);
                Assert.Contains(Object.FindObjectOfType<ItemGlasses>(), Object.FindObjectOfType<ActionAreaPetGlasses>().PossessedObjects);
                TownTestKit.Lines(MallAreas.PetNecklaceLines);
                ItemPetNecklace necklace = Object.FindObjectOfType<ItemPetNecklace>();
                Assert.Contains(necklace, Object.FindObjectOfType<ActionAreaPetNecklace>().PossessedObjects);
                Assert.False(necklace.EffectManager.CanWrap);
            });
        }

        [Fact]
        public void TheShovelScoopsThePetsPoopIntoThePoopBinAndATapClearsAPoop()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                TownTestKit.Lines(MallAreas.PetFoodLines);
                ItemPetPoop poop = null;
                foreach (ItemPetPoop p in Object.FindObjectsOfType<ItemPetPoop>())
                {
                    if (p.gameObject.activeInHierarchy) poop = p;
                }
                Assert.NotNull(poop);
                TownTestKit.Lines(MallAreas.ShovelLines);
                Assert.Equal("PoopLinker", poop.CurrentArea.name);
            });
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                TownTestKit.Lines(MallAreas.PetFoodLines);
                ItemPetPoop poop = null;
                foreach (ItemPetPoop p in Object.FindObjectsOfType<ItemPetPoop>())
                {
                    if (p.gameObject.activeInHierarchy) poop = p;
                }
                TownTestKit.Lines(MallAreas.PoopTapLines);
                Assert.False(poop.gameObject.activeInHierarchy);
            });
        }
    }
}
