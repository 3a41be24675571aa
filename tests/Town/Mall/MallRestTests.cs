// Tests: the Mall areas' violin case, pallet, letter cubes' saved letters (shopping mall, toy store) and the
// playground's dinosaur egg and jigsaw, entered as the host enters them and driven by the README's input lines.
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
    /// <summary>
    /// Each test enters one Mall area through TownTestKit.InArea, finds its objects with
    /// FindObjectOfType, and reads private fields and areas through Get. It then plays touch, move
    /// and release input lines in screen points, or pushes a save record through RoundTrip and
    /// ApplySaveData, and asserts on the state that results. The cases cover the violin case
    /// opening, closing and taking the violin, and the pallet's deck and slot shutting each other
    /// out. They also cover a letter cube's record loaded into another cube, and the egg's lid and
    /// the jigsaw piece in the playground.
    /// </summary>
    [Collection("Engine")]
    public class MallRestTests
    {
        /// <summary>Shopping mall: the present carried onto the pallet's deck: the pallet's slot closes.</summary>
        private const string PalletLines = "touch 960 540\nwait 0.1\nmove 960 700\nwait 0.1\nmove 960 929\nwait 0.1\nrelease\nwait 1";
        /// <summary>Playground: the jigsaw piece (index 0) put into the slot of index 0: it locks in.</summary>
        private const string JigsawLines = "touch 636 810\nwait 0.1\nmove 960 810\nwait 0.1\nmove 1284 810\nwait 0.1\nrelease\nwait 1";

        [Fact]
        public void TheViolinCaseOpensOnATapAndTheViolinSnapsIntoIt()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.ShoppingMall, town =>
            {
                MallFloor4VionlinBoxItem box = Object.FindObjectOfType<MallFloor4VionlinBoxItem>();
                StreetRestaurantViolin violin = Object.FindObjectOfType<StreetRestaurantViolin>();
                // The case's first owned area is the inside that holds the violin; while the case
                // is closed, CanItemTriggerArea refuses the violin there.
                ActionAreaAttach inside = (ActionAreaAttach)((List<ActionArea>)box.Get("ownedAreas"))[0];
                BoxCollider2D touchBox = box.GetComponent<BoxCollider2D>();

                // Closed, the case keeps the violin out.
                Assert.False(inside.CanItemTriggerArea(violin));

                TownTestKit.Lines(TownTestKit.ViolinCaseLines);
                Assert.True((bool)box.Get("isOpen"));
                // Opening the case grows its touch box to a height of 1.4, compared to 3 decimals;
                // closing it brings the height back to 1.
                Assert.Equal(1.4f, touchBox.size.y, 3);
                TownTestKit.Lines(TownTestKit.ViolinLines);
                Assert.Contains(violin, inside.PossessedObjects);
                // Snapped in, the violin sits at local x -1.4 and is turned to 270 degrees around
                // z.
                Assert.Equal(-1.4f, violin.transform.localPosition.x, 3);
                Assert.Equal(270f, violin.transform.localEulerAngles.z, 1);

                // A tap on the case closes it again (its area hides).
                TownTestKit.Lines("touch 960 151\nwait 0.1\nrelease\nwait 1");
                // The tap at screen point 960, 151 lands on the case and closes it.
                Assert.False((bool)box.Get("isOpen"));
                Assert.Equal(1f, touchBox.size.y, 3);
            });
        }

        [Fact]
        public void ThePalletTakesItemsOnItsDeckOrTheCaseInItsSlotNotBoth()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.ShoppingMall, town =>
            {
                ItemPallet pallet = Object.FindObjectOfType<ItemPallet>();
                ActionAreaAttach deck = (ActionAreaAttach)pallet.Get("itemArea");
                ActionAreaAttachSlot slot = (ActionAreaAttachSlot)pallet.Get("palletSlot");
                ItemPackable present = Object.FindObjectOfType<ItemPackable>();
                MallFloor4VionlinBoxItem box = Object.FindObjectOfType<MallFloor4VionlinBoxItem>();

                TownTestKit.Lines(PalletLines);
                Assert.Contains(present, deck.PossessedObjects);
                // With the present on the deck, the slot refuses the case, so deck and slot are
                // never filled together.
                Assert.False(slot.CanItemTriggerArea(box));

                // The present taken off again: the slot opens, and the case put in it closes the deck.
                TownTestKit.Lines("touch 960 929\nwait 0.1\nmove 960 700\nwait 0.1\nmove 960 540\nwait 0.1\nrelease\nwait 1");
                // The reverse drag lifts the present off the deck, which frees the slot for the
                // case.
                Assert.DoesNotContain(present, deck.PossessedObjects);
                Assert.True(slot.CanItemTriggerArea(box));
                // The slot's world point becomes a screen point as 960 + 108 * x and 540 + 108 *
                // y. A slot at (1, -2) is dropped on at 1068, 324, after the case is picked up at
                // 906, 151.
                Vector3 slotPoint = slot.transform.position;
                TownTestKit.Lines("touch 906 151\nwait 0.1\nmove 1000 500\nwait 0.1\nmove " + (960 + 108 * slotPoint.x) + " " + (540 + 108 * slotPoint.y) + "\nwait 0.1\nrelease\nwait 1");
                // With the case in the slot, the deck now refuses the present.
                Assert.Contains(box, slot.PossessedObjects);
                Assert.False(deck.CanItemTriggerArea(present));
            });
        }

        [Fact]
        public void AStackOfLetterCubesIsSavedWithEachCubesLetter()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.ToyStore, town =>
            {
                ToyStoreLetterCube[] cubes = Object.FindObjectsOfType<ToyStoreLetterCube>();
                ToyStoreLetterCube o = System.Array.Find(cubes, c => c.Letter == ToyStoreLetterCube.LetterID.O);
                // RoundTrip passes the O cube's record out and back in, and the letter comes back
                // as the enum's int value.
                LetterBoxSaveData data = (LetterBoxSaveData)TownTestKit.RoundTrip(o.GetSaveData());
                Assert.Equal((int)ToyStoreLetterCube.LetterID.O, data.letterID);

                // Its record loaded into the R cube makes it an O, with the O's art.
                ToyStoreLetterCube r = System.Array.Find(cubes, c => c.Letter == ToyStoreLetterCube.LetterID.R);
                // The record takes the R cube's UniqueId before it is applied to that cube.
                data.UniqueId = r.GetSaveData().UniqueId;
                r.ApplySaveData(data);
                Assert.Equal(ToyStoreLetterCube.LetterID.O, r.Letter);
                // Assert.Same checks that the renderer holds the very asset that LetterBoxManager
                // gives for O, not just an equal one.
                Assert.Same(LetterBoxManager.GetVisual((int)ToyStoreLetterCube.LetterID.O), ((SVGImporter.SVGRenderer)r.Get("svgRenderer")).vectorGraphics);
            });
        }

        [Fact]
        public void TheEggClosesUnderItsLidAndATapOpensItAndTheJigsawPieceLocksInItsSlot()
        {
            TownTestKit.InArea(Games.Mall, MallScenes.PlayGround, town =>
            {
                MallPlayGroundEggItem egg = Object.FindObjectOfType<MallPlayGroundEggItem>();
                MallPlayGroundEggTopItem lid = Object.FindObjectOfType<MallPlayGroundEggTopItem>();
                ActionAreaAttach top = (ActionAreaAttach)egg.Get("eggTopArea");
                // The egg starts open, with its top area empty.
                Assert.Equal(PetEggStateEnum.Open, egg.Get("petEggState"));

                TownTestKit.Lines(TownTestKit.EggLidLines);
                Assert.Contains(lid, top.PossessedObjects);
                // Once the lid sits in the egg's top area, the egg's state turns to Close.
                Assert.Equal(PetEggStateEnum.Close, egg.Get("petEggState"));

                TownTestKit.Lines(TownTestKit.EggTapLines);
                Assert.Equal(PetEggStateEnum.Open, egg.Get("petEggState"));
                // The tap opens the egg and the lid leaves the top area.
                Assert.DoesNotContain(lid, top.PossessedObjects);

                MallPlayGroundJigsawItem piece = Object.FindObjectOfType<MallPlayGroundJigsawItem>();
                TownTestKit.Lines(JigsawLines);
                // A locked piece is recorded with RightPosition set, turns InActive, and rests at
                // the slot's x to 2 decimals.
                Assert.True(((JigsawSaveData)piece.GetSaveData()).RightPosition);
                Assert.Equal(ObjectState.InActive, piece.CurrentState);
                Assert.Equal(MallAreas.JigsawSlotPosition.x, piece.transform.position.x, 2);
            });
        }
    }
}
