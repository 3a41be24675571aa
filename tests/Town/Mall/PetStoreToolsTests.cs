// Tests: the Mall pet store's other tools, entered as the host enters it (--game Mall --scene PetStore)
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
        /// <summary>Pet store: the wrapped pet food tapped: its packet opens (its food type becomes unwrapped pet food).</summary>
        private const string UnwrapPetFoodLines = "touch 798 173\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store: the bubble blower tapped: its bubbles play until the next tap.</summary>
        private const string BubbleBlowerLines = "touch 474 162\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store: the hair dryer carried 1 right and held: it blows (effect, its sound) until let go.</summary>
        private const string HairDryerLines = "touch 960 864\nwait 0.1\nmove 1014 864\nwait 0.1\nmove 1068 864\nwait 0.5\nrelease\nwait 1";
        /// <summary>Pet store: the comb carried over the pet: the pet is groomed as by the brush.</summary>
        private const string PetCombLines = "touch 1176 864\nwait 0.1\nmove 1068 600\nwait 0.1\nmove 960 324\nwait 0.5\nrelease\nwait 1";
        /// <summary>Pet store: the thermometer carried into the pet's mouth: the pet holds it and it runs its animation.</summary>
        private const string ThermometerLines = "touch 1392 864\nwait 0.1\nmove 1220 650\nwait 0.1\nmove 1046 432\nwait 0.1\nrelease\nwait 1.5";
        /// <summary>Pet store: the toy bone carried into the pet's mouth: the pet holds it.</summary>
        private const string PetToyLines = "touch 1176 648\nwait 0.1\nmove 1110 540\nwait 0.1\nmove 1046 432\nwait 0.1\nrelease\nwait 1.5";
        /// <summary>Pet store: the pet dropped on the wool ball: it holds the ball and the ball sways.</summary>
        private const string WoolBallLines = "touch 960 324\nwait 0.1\nmove 1176 500\nwait 0.1\nmove 1392 670\nwait 0.1\nrelease\nwait 1.5";
        /// <summary>Pet store: the pet dropped into the carrier: the door opens, shuts, and the pet sits inside without its hat.</summary>
        private const string PetCarrierLines = "touch 960 324\nwait 0.1\nmove 1176 340\nwait 0.1\nmove 1392 378\nwait 0.1\nrelease\nwait 1.5";
        /// <summary>Pet store: the medicine bag tapped: its lid opens and the syringe inside shows.</summary>
        private const string MedicineBagLines = "touch 1122 151\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store (after the bag is open): the syringe taken out of the bag and put down 1.8 higher.</summary>
        private const string SyringeLines = "touch 1122 211\nwait 0.1\nmove 1122 300\nwait 0.1\nmove 1122 410\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store (after the syringe is out): the syringe put back into the open bag: the bag's inside takes it with its pack sound.</summary>
        private const string SyringeBackLines = "touch 1122 410\nwait 0.1\nmove 1122 300\nwait 0.1\nmove 1122 211\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store (after the pet has pooped): the poop tapped: it fades away and goes back to the pool.</summary>
        private const string PoopTapLines = "touch 874 356\nwait 0.1\nrelease\nwait 1.5";
        /// <summary>Pet store: the pet food carried into the bowl: the bowl shows its food and closes its food place.</summary>
        private const string FoodBowlLines = "touch 636 216\nwait 0.1\nmove 700 400\nwait 0.1\nmove 744 670\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store (after the food is in the bowl): the bowl carried to the pet's mouth: the pet eats the bowl's food and the bowl drops to the floor.</summary>
        private const string BowlToMouthLines = "touch 744 626\nwait 0.1\nmove 900 500\nwait 0.1\nmove 1046 432\nwait 0.1\nrelease\nwait 3";
        /// <summary>Pet store: the hat put on the pet's head.</summary>
        private const string PetHatLines = "touch 852 1015\nwait 0.1\nmove 880 800\nwait 0.1\nmove 906 529\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store: the glasses put on the pet's eyes.</summary>
        private const string PetGlassesLines = "touch 1068 1015\nwait 0.1\nmove 1000 800\nwait 0.1\nmove 906 450\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store: the necklace put round the pet's neck.</summary>
        private const string PetNecklaceLines = "touch 1284 1004\nwait 0.1\nmove 1100 700\nwait 0.1\nmove 938 378\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store (after the pet has pooped): the shovel held over the poop scoops it, then over the poop bin (-2, -0.3) drops it in, and goes back to its place.</summary>
        private const string ShovelLines = "touch 528 378\nwait 0.1\nmove 670 367\nwait 0.1\nmove 809 356\nwait 0.3\nmove 750 430\nwait 0.1\nmove 679 508\nwait 0.3\nmove 600 450\nwait 0.1\nmove 528 378\nwait 0.1\nrelease\nwait 1";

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
                TownTestKit.Lines(UnwrapPetFoodLines);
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
                TownTestKit.Lines(BubbleBlowerLines);
                Assert.True(bubbles.isPlaying());
                TownTestKit.Lines(BubbleBlowerLines);
                Assert.False(bubbles.isPlaying());

                MallPetStoreHairDryer dryer = TownTestKit.Item<MallPetStoreHairDryer>(MallAreas.HairDryerId);
                string[] lines = HairDryerLines.Split('\n');
                TownTestKit.Lines(string.Join("\n", lines, 0, lines.Length - 2));
                Assert.True(((EffectController)dryer.Get("particle")).isPlaying());
                Assert.True((bool)dryer.Get("isOn"));
                TownTestKit.Lines(string.Join("\n", lines, lines.Length - 2, 2));
                Assert.False((bool)dryer.Get("isOn"));

                ItemPetStoreTools comb = TownTestKit.Item<ItemPetStoreTools>(MallAreas.PetCombId);
                lines = PetCombLines.Split('\n');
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
                TownTestKit.Lines(ThermometerLines);
                Assert.Contains(thermometer, mouth.PossessedObjects);
                Assert.True((bool)((StreetSVGAnimator)thermometer.Get("animator")).Get("_isPlaying"));

            });
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                ItemPetToy bone = TownTestKit.Item<ItemPetToy>(MallAreas.ToyBoneId);
                TownTestKit.Lines(PetToyLines);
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
                TownTestKit.Lines(WoolBallLines);
                Assert.Contains(Pet(), holder.PossessedObjects);
                Assert.True((bool)ball.Get("isPetAttached"));
                Assert.NotEqual(0f, ((Transform)ball.Get("horizontalContainer")).localPosition.x);
            });
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                PetCarrierSlot slot = Object.FindObjectOfType<PetCarrierSlot>();
                PetShopSmallDoorAnimation door = Object.FindObjectOfType<PetShopSmallDoorAnimation>();
                Transform hatPoint = (Transform)Pet().PetVisual.Get("hatAttachPointTransform");
                TownTestKit.Lines(PetCarrierLines);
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
                TownTestKit.Lines(FoodBowlLines);
                Assert.Contains(food, ((ActionAreaAttach)bowl.Get("foodArea")).PossessedObjects);
                Assert.True(bowlFood.activeSelf);

                TownTestKit.Lines(BowlToMouthLines);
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
                TownTestKit.Lines(MedicineBagLines);
                Assert.True(lid.IsOpen);
                TownTestKit.Lines(SyringeLines);
                Assert.NotEqual(bag, syringe.Parent);
                Assert.True(syringe.transform.position.y > -2f);
                ActionAreaAttach inside = (ActionAreaAttach)((List<ActionArea>)bag.Get("ownedAreas"))[0];
                TownTestKit.Lines(SyringeBackLines);
                Assert.Contains(syringe, inside.PossessedObjects);
            });
        }

        [Fact]
        public void ThePetWearsAHatGlassesAndANecklace()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                ItemPet pet = Pet();
                TownTestKit.Lines(PetHatLines);
                Assert.Contains(Object.FindObjectOfType<ItemHat>(), pet.HatArea.PossessedObjects);
                TownTestKit.Lines(PetGlassesLines);
                Assert.Contains(Object.FindObjectOfType<ItemGlasses>(), Object.FindObjectOfType<ActionAreaPetGlasses>().PossessedObjects);
                TownTestKit.Lines(PetNecklaceLines);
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
                TownTestKit.Lines(TownTestKit.PetFoodLines);
                ItemPetPoop poop = null;
                foreach (ItemPetPoop p in Object.FindObjectsOfType<ItemPetPoop>())
                {
                    if (p.gameObject.activeInHierarchy) poop = p;
                }
                Assert.NotNull(poop);
                TownTestKit.Lines(ShovelLines);
                Assert.Equal("PoopLinker", poop.CurrentArea.name);
            });
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                TownTestKit.Lines(TownTestKit.PetFoodLines);
                ItemPetPoop poop = null;
                foreach (ItemPetPoop p in Object.FindObjectsOfType<ItemPetPoop>())
                {
                    if (p.gameObject.activeInHierarchy) poop = p;
                }
                TownTestKit.Lines(PoopTapLines);
                Assert.False(poop.gameObject.activeInHierarchy);
            });
        }
    }
}
