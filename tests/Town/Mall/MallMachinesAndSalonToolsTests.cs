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
        /// <summary>Cinema: the cotton candy machine's switch tapped: it turns on (a second tap turns it off).</summary>
        private const string CottonSwitchLines = "touch 1068 821\nwait 0.1\nrelease\nwait 0.5";
        /// <summary>Cinema (machine on): the cotton candy stick held over the machine's candy area 1.5 s: it takes a cotton from the pool, which grows to full size; let go, the stick stands in the machine.</summary>
        private const string CottonFillLines = "touch 1284 216\nwait 0.1\nmove 1200 400\nwait 0.1\nmove 1068 648\nwait 1.5\nrelease\nwait 1";
        /// <summary>Hair salon: the shaver held over the customer's hair: it runs (shakes, its effect and sound) and shaves the hair off; let go, it stops.</summary>
        private const string ShaverLines = "touch 798 162\nwait 0.1\nmove 880 450\nwait 0.1\nmove 960 734\nwait 0.5\nrelease\nwait 1";
        /// <summary>Hair salon: the shaver tapped: it runs on its own (a second tap stops it).</summary>
        private const string ShaverTapLines = "touch 798 162\nwait 0.1\nrelease\nwait 1";
        /// <summary>Hair salon: the hair spray held over the customer's hair: it tilts and sprays, and the hair takes its colour; let go, it stops.</summary>
        private const string HairSprayLines = "touch 1122 162\nwait 0.1\nmove 1040 450\nwait 0.1\nmove 960 734\nwait 0.8\nrelease\nwait 1";
        /// <summary>Hair salon: the bottle spray picked up sprays (its effect) and is carried 1 up.</summary>
        private const string BottleSprayLines = "touch 1435 216\nwait 0.1\nmove 1435 270\nwait 0.1\nmove 1435 324\nwait 0.1\nrelease\nwait 1";
        /// <summary>Shopping mall: the pluche toy carried 1.5 up.</summary>
        private const string PlucheToyLines = "touch 1424 162\nwait 0.1\nmove 1424 250\nwait 0.1\nmove 1424 324\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store: the milk bottle held at the pet's mouth 1 s (it tips and pours; the pet drinks), and put back on its stand.</summary>
        private const string MilkBottleLines = "touch 582 864\nwait 0.1\nmove 800 650\nwait 0.1\nmove 1046 432\nwait 1\nmove 800 650\nwait 0.1\nmove 582 864\nwait 0.1\nrelease\nwait 1";
        /// <summary>Playground: the flyer carried 1.5 up.</summary>
        private const string FlyerDinosaurLines = "touch 960 162\nwait 0.1\nmove 960 250\nwait 0.1\nmove 960 324\nwait 0.1\nrelease\nwait 1";
        /// <summary>Pet store: the pet carried into its bed: it lies in the bed's slot.</summary>
        private const string PetBedLines = "touch 960 324\nwait 0.1\nmove 800 340\nwait 0.1\nmove 690 367\nwait 0.1\nrelease\nwait 1";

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
                TownTestKit.Lines(CottonSwitchLines);
                Assert.True((bool)machine.Get("on"));
                Assert.True(((Collider2D)machine.Get("candyAreaCollider")).enabled);

                // On, the stick held over it takes the pool's first cotton, which grows to full size.
                TownTestKit.Lines(CottonFillLines);
                Assert.Single(pool.PossessedObjects);
                Assert.Single(slot.PossessedObjects);
                ItemDraggable cotton = (ItemDraggable)slot.PossessedObjects[0];
                Assert.Equal(MallAreas.CottonId, cotton.ItemId);
                Assert.Equal(Vector3.one, cotton.transform.GetChild(0).localScale);
                Assert.Contains(stick, candyArea.PossessedObjects);

                // A second tap turns it off: its candy area no longer takes touches of items.
                TownTestKit.Lines(CottonSwitchLines);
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
                TownTestKit.Lines(TownTestKit.CoinLines);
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
                TownTestKit.Lines(ShaverTapLines);
                Assert.True((bool)shaver.Get("isOn"));
                Assert.True(((EffectController)shaver.Get("effect")).isPlaying());
                TownTestKit.Lines(ShaverTapLines);
                Assert.False((bool)shaver.Get("isOn"));

                // The spray held over the hair colours it.
                Assert.NotEqual(MallAreas.HairSprayColour, visual.GetHairColor());
                TownTestKit.Lines(HairSprayLines);
                Assert.Equal(MallAreas.HairSprayColour, visual.GetHairColor());

                // The shaver held over the hair shaves it off, and stops when let go.
                Assert.NotEqual(AnimalHairType.Bald, visual.GetHairType());
                TownTestKit.Lines(ShaverLines);
                Assert.Equal(AnimalHairType.Bald, visual.GetHairType());
                Assert.False((bool)shaver.Get("isOn"));

                // The bottle spray sprays when picked up.
                TownTestKit.Lines(BottleSprayLines);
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
                TownTestKit.Lines(PlucheToyLines);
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
                string[] lines = MilkBottleLines.Split('\n');
                TownTestKit.Lines(string.Join("\n", lines, 0, 6));
                Assert.True(drink.isPlaying());
                Assert.True(((EffectController)bottle.Get("particle")).isPlaying());
                // Put back on its stand, it stands upright again.
                TownTestKit.Lines(string.Join("\n", lines, 6, lines.Length - 6));
                Assert.True(Vector3.Distance(bottle.transform.position, MallAreas.MilkBottlePosition) < 0.1f);
                Assert.False(((EffectController)bottle.Get("particle")).isPlaying());

                // The pet carried into its bed lies in the bed's slot (the bed's first area).
                PetBed bed = Object.FindObjectOfType<PetBed>();
                TownTestKit.Lines(PetBedLines);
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
                TownTestKit.Lines(TownTestKit.EggLidLines);
                TownTestKit.Lines(TownTestKit.EggTapLines);
                Assert.Equal(PetEggStateEnum.Open, egg.Get("petEggState"));
                Assert.Contains(walker, petArea.PossessedObjects);

                TownTestKit.Lines(FlyerDinosaurLines);
                Assert.True(Vector3.Distance(flyer.transform.position, MallAreas.FlyerDinosaurPosition + new Vector3(0f, 1.5f, 0f)) < 0.3f);
            });
        }
    }
}
