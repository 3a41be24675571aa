// Tests: round eight's Mall purposes in their host areas, driven by the README's input lines: the cinema's cotton
// candy machine, the arcade timer's number display and progress bar, the hair salon's shaver and sprays.
using System.Collections.Generic;
using DRATEREX.Town.Cinema;
using DRATEREX.Town.Core;
using DRATEREX.Town.Mall;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class MallMachinesAndSalonToolsTests
    {
        [Fact]
        public void TheCottonCandyMachineSpinsACottonFromItsPoolOntoAStickHeldOverIt()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.Cinema, town =>
            {
                CinemaCottonCandyMachine machine = Object.FindObjectOfType<CinemaCottonCandyMachine>();
                CinemaCottonCandy stick = Object.FindObjectOfType<CinemaCottonCandy>();
                ActionAreaAttach pool = (ActionAreaAttach)machine.Get("cottonPool");
                ActionAreaAttach candyArea = (ActionAreaAttach)machine.Get("createCandyArea");
                ActionAreaAttachSlot slot = stick.GetComponentInChildren<ActionAreaAttachSlot>();
                Assert.Equal(MallAreas.CottonsInPool, pool.PossessedObjects.Count);

                // Off, the machine's candy area takes nothing: a stick held there stays empty.
                Assert.False((bool)machine.Get("on"));
                Assert.False(((Collider2D)machine.Get("candyAreaCollider")).enabled);
                TownTestKit.Lines(MallAreas.CottonSwitchLines);
                Assert.True((bool)machine.Get("on"));
                Assert.True(((Collider2D)machine.Get("candyAreaCollider")).enabled);

                // On, the stick held over it takes the pool's first cotton, which grows to full size.
                TownTestKit.Lines(MallAreas.CottonFillLines);
                Assert.Single(pool.PossessedObjects);
                Assert.Single(slot.PossessedObjects);
                ItemDraggable cotton = (ItemDraggable)slot.PossessedObjects[0];
                Assert.Equal(MallAreas.CottonId, cotton.ItemId);
                Assert.Equal(Vector3.one, cotton.transform.GetChild(0).localScale);
                Assert.Contains(stick, candyArea.PossessedObjects);

                // A second tap turns it off: its candy area no longer takes touches of items.
                TownTestKit.Lines(MallAreas.CottonSwitchLines);
                Assert.False((bool)machine.Get("on"));
                Assert.False(((Collider2D)machine.Get("candyAreaCollider")).enabled);
            });
        }

        [Fact]
        public void TheArcadeTimerShowsTheSecondsLeftAndItsBarShrinksOverTheRound()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.Arcade, town =>
            {
                MallArcadeTimer timer = Object.FindObjectOfType<MallArcadeTimer>();
                MallArcadeNumberController numbers = (MallArcadeNumberController)timer.Get("numberController");
                Transform bar = (Transform)((MallArcadeProgressBar)timer.Get("progressBar")).Get("frontground");
                Assert.Equal("Digit0", ((SVGRenderer)numbers.Get("rightNumber")).vectorGraphics.name);

                // The coin starts the 20 s round (once the moles rest): the display counts down through 1x and the bar
                // is part way down.
                TownTestKit.Lines(MallAreas.CoinLines);
                Assert.True(TownStartWorld.RunUntil(() => ((SVGRenderer)numbers.Get("leftNumber")).vectorGraphics.name == "Digit1", 5f));
                Assert.InRange(bar.localScale.x, 0.4f, 0.99f);

                // At the round's end both read 0.
                Assert.True(TownStartWorld.RunUntil(() => ((SVGRenderer)numbers.Get("leftNumber")).vectorGraphics.name == "Digit0"
                    && ((SVGRenderer)numbers.Get("rightNumber")).vectorGraphics.name == "Digit0", 25f));
                Assert.True(bar.localScale.x < 0.05f);
            });
        }

        [Fact]
        public void TheSalonsShaverShavesAndRunsOnATapAndTheSprayColoursTheHair()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.HairSalon, town =>
            {
                AnimalVisual visual = Object.FindObjectOfType<Animal>().GetComponent<AnimalVisual>();
                ShoppingMallHairSalonShaver shaver = Object.FindObjectOfType<ShoppingMallHairSalonShaver>();
                ShoppingMallHairSpray spray = Object.FindObjectOfType<ShoppingMallHairSpray>();
                ShoppingMallBottleSpray bottle = Object.FindObjectOfType<ShoppingMallBottleSpray>();
                Assert.Equal(MallAreas.HairSprayColour, spray.Color);

                // A tap runs the shaver on its own (its effect plays); a second tap stops it.
                TownTestKit.Lines(MallAreas.ShaverTapLines);
                Assert.True((bool)shaver.Get("isOn"));
                Assert.True(((EffectController)shaver.Get("effect")).isPlaying());
                TownTestKit.Lines(MallAreas.ShaverTapLines);
                Assert.False((bool)shaver.Get("isOn"));

                // The spray held over the hair colours it.
                Assert.NotEqual(MallAreas.HairSprayColour, visual.GetHairColor());
                TownTestKit.Lines(MallAreas.HairSprayLines);
                Assert.Equal(MallAreas.HairSprayColour, visual.GetHairColor());

                // The shaver held over the hair shaves it off, and stops when let go.
                Assert.NotEqual(AnimalHairType.Bald, visual.GetHairType());
                TownTestKit.Lines(MallAreas.ShaverLines);
                Assert.Equal(AnimalHairType.Bald, visual.GetHairType());
                Assert.False((bool)shaver.Get("isOn"));

                // The bottle spray sprays when picked up.
                TownTestKit.Lines(MallAreas.BottleSprayLines);
                Assert.True(((EffectController)bottle.Get("effect")).isPlaying());
            });
        }

        [Fact]
        public void ThePlucheToyKeepsItsKindAndThePetDrinksFromTheMilkBottleAndLiesInItsBed()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.ShoppingMall, town =>
            {
                // The pluche toy placed by the default save data is a frog, shown in the frog's look; its kind is saved.
                ItemPlucheToy toy = Object.FindObjectOfType<ItemPlucheToy>();
                Assert.Equal(MallAreas.PlucheToyKind, (PlucheToyType)toy.Get("plucheType"));
                Assert.Equal("Pluche" + MallAreas.PlucheToyKind, ((SVGRenderer)toy.Get("visual")).vectorGraphics.name);
                TownTestKit.Lines(MallAreas.PlucheToyLines);
                Assert.True(Vector3.Distance(toy.transform.position, MallAreas.PlucheToyPosition + new Vector3(0f, 1.5f, 0f)) < 0.3f);
                Assert.Equal(MallAreas.PlucheToyKind, ((PlucheToySaveData)toy.GetSaveData()).plucheType);
            });
            TownTestKit.InArea(Games.Mall, MallScenes.PetStore, town =>
            {
                ItemDrinkableBottle bottle = Object.FindObjectOfType<ItemDrinkableBottle>();
                ActionAreaPetMouth mouth = Object.FindObjectOfType<ActionAreaPetMouth>();
                EffectController drink = (EffectController)mouth.Get("drinkEffect");
                Assert.False(drink.isPlaying());
                // Held at the pet's mouth, the bottle tips and pours, and the pet drinks.
                string[] lines = MallAreas.MilkBottleLines.Split('\n');
                TownTestKit.Lines(string.Join("\n", lines, 0, 6));
                Assert.True(drink.isPlaying());
                Assert.True(((EffectController)bottle.Get("particle")).isPlaying());
                // Put back on its stand, it stands upright again.
                TownTestKit.Lines(string.Join("\n", lines, 6, lines.Length - 6));
                Assert.True(Vector3.Distance(bottle.transform.position, MallAreas.MilkBottlePosition) < 0.1f);
                Assert.False(((EffectController)bottle.Get("particle")).isPlaying());

                // The pet carried into its bed lies in the bed's slot (the bed's first area).
                PetBed bed = Object.FindObjectOfType<PetBed>();
                TownTestKit.Lines(MallAreas.PetBedLines);
                Assert.Contains(Object.FindObjectOfType<ItemPet>(), ((ActionAreaAttachSlot)((List<ActionArea>)bed.Get("ownedAreas"))[0]).PossessedObjects);
            });
        }

        [Fact]
        public void TheWalkerDinosaurSitsInTheEggStandingAndTheFlyerIsCarried()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.PlayGround, town =>
            {
                MallPlayGroundEggItem egg = Object.FindObjectOfType<MallPlayGroundEggItem>();
                MallPlayGroundSmallWalkerDinosaurItem walker = Object.FindObjectOfType<MallPlayGroundSmallWalkerDinosaurItem>();
                MallPlayGroundSmallFlyerDinosaurItem flyer = Object.FindObjectOfType<MallPlayGroundSmallFlyerDinosaurItem>();
                ActionAreaAttach petArea = (ActionAreaAttach)egg.Get("petArea");
                Assert.Contains(walker, petArea.PossessedObjects);
                Assert.Equal("WalkerDinosaurStand", ((SVGRenderer)walker.Get("bodyRenderer")).vectorGraphics.name);

                // The egg closed under its lid and opened by a tap keeps its dinosaur.
                TownTestKit.Lines(MallAreas.EggLidLines);
                TownTestKit.Lines(MallAreas.EggTapLines);
                Assert.Equal(PetEggStateEnum.Open, egg.Get("petEggState"));
                Assert.Contains(walker, petArea.PossessedObjects);

                TownTestKit.Lines(MallAreas.FlyerDinosaurLines);
                Assert.True(Vector3.Distance(flyer.transform.position, MallAreas.FlyerDinosaurPosition + new Vector3(0f, 1.5f, 0f)) < 0.3f);
            });
        }
    }
}
