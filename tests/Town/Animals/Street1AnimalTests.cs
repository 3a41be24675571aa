// Tests: the host's Street1 holds the animals' purposes (J20): the README's input lines (screen points of the
// start view) run as the host runs them, in the scene the host builds: open the dock, put the calf back in it,
// show grown-ups then children, pull the calf out, close the dock, put a hat on Zenle's head, feed it an apple,
// put a book in its hand; put glasses on it and push them off with another pair; put a violin in its hand.
using DRATEREX.Town.Core;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class Street1AnimalTests
    {
        // The input lines (screen points of the start view) that drive Street1's animals, as the README gives them.
        /// <summary>The open dock's category buttons (below the shelf): grown-ups only (the calf drops out of sight), then children.</summary>
        private const string AdultsLines = "touch 528 86\nwait 0.1\nrelease\nwait 1";
        private const string ChildrenLines = "touch 312 86\nwait 0.1\nrelease\nwait 1";
        /// <summary>The calf (at the screen's centre while the dock shows children only) pulled up and put on the floor.</summary>
        private const string PullOutLines = "touch 960 540\nwait 0.1\nmove 960 600\nwait 0.1\nmove 960 660\nwait 0.1\nmove 960 760\nwait 0.1\n"
            + "move 960 860\nwait 0.1\nmove 960 880\nwait 1.5\nrelease\nwait 2";
        /// <summary>The dock button again (seen 3.8 higher while the camera is down): the dock closes, the camera goes up.</summary>
        private const string CloseDockLines = "touch 96 518\nwait 0.1\nrelease\nwait 1.5";
        /// <summary>The apple held at Zenle's mouth, then let go: it is eaten.</summary>
        private const string FeedLines = "touch 1252 918\nwait 0.1\nmove 1320 620\nwait 0.1\nmove 1392 335\nwait 0.5\nrelease\nwait 2";
        /// <summary>The book put in Zenle's left hand: it opens.</summary>
        private const string BookLines = "touch 1381 918\nwait 0.1\nmove 1320 570\nwait 0.1\nmove 1252 227\nwait 0.5\nrelease\nwait 1";
        /// <summary>The glasses put on Zenle's eyes; the other glasses put on after them push them off to the floor.</summary>
        private const string GlassesLines = "touch 722 799\nwait 0.1\nmove 1057 616\nwait 0.1\nmove 1392 432\nwait 0.5\nrelease\nwait 1";
        private const string OtherGlassesLines = "touch 852 799\nwait 0.1\nmove 1122 616\nwait 0.1\nmove 1392 432\nwait 0.5\nrelease\nwait 1.5";
        /// <summary>The violin put in Zenle's right hand: it plays.</summary>
        private const string ViolinLines = "touch 982 788\nwait 0.1\nmove 1257 508\nwait 0.1\nmove 1532 227\nwait 0.5\nrelease\nwait 1";

        [Fact]
        public void DockAnimalHatFoodAndBookRunFromTheHostsInputLines()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                TownTestKit.Enter(Games.Street, StreetScenes.Street1);
                Animal zenle = TownTestKit.Animal(AnimalType.ZenleTix);
                Animal calf = TownTestKit.Animal(AnimalType.ChildCow);
                AnimalDockArea shelf = Object.FindObjectOfType<AnimalDockArea>();

                // The dock button (bottom left) opens the dock: the camera goes down.
                TownTestKit.Lines(TownTestKit.OpenDockLines);
                Assert.Equal(-3.8f, Camera.main.transform.position.y, 1);
                Assert.Equal(ObjectState.Active, shelf.CurrentState);

                // The calf put back in the dock (beside the other areas' animals it shows): parked on the shelf.
                TownTestKit.Lines(TownTestKit.PutBackLines);
                Assert.Contains(calf, shelf.AnimalList);
                Assert.NotNull(calf.GetComponent<AnimalDockable>());
                Assert.Equal(AnimalPurposes.CalfDockedPosition.x, calf.transform.position.x, 1);

                // The category buttons: grown-ups only hides the calf, children only shows it again.
                TownTestKit.Lines(AdultsLines);
                Assert.Equal(ObjectState.InActiveAndHiding, calf.CurrentState);
                TownTestKit.Lines(ChildrenLines);
                Assert.Equal(ObjectState.Active, calf.CurrentState);

                // The calf pulled up out of the dock, and put down on the floor.
                TownTestKit.Lines(PullOutLines);
                Assert.DoesNotContain(calf, shelf.AnimalList);
                Assert.Null(calf.GetComponent<AnimalDockable>());
                Assert.Equal("FloorArea", calf.transform.parent.name);

                // The dock button again: the dock closes, the camera goes back up.
                TownTestKit.Lines(CloseDockLines);
                Assert.Equal(0f, Camera.main.transform.position.y, 1);

                // The hat dropped on Zenle's head is worn.
                ItemHat hat = TownTestKit.Item<ItemHat>(CorePurposes.HatId);
                TownTestKit.Lines(TownTestKit.HatLines);
                Assert.Contains(hat, zenle.HatArea.PossessedObjects);
                Assert.Same(zenle, hat.Parent);

                // The apple held at its mouth is eaten.
                ItemConsumable apple = TownTestKit.Item<ItemConsumable>(CorePurposes.FoodId, f => f.FoodType == FoodItemTypes.Apple);
                TownTestKit.Lines(FeedLines);
                Assert.Equal(ObjectState.InActiveAndHiding, apple.CurrentState);

                // The book put in its hand opens.
                ItemBook book = TownTestKit.Item<ItemBook>(CorePurposes.BookId);
                TownTestKit.Lines(BookLines);
                Assert.Contains(book, zenle.LeftHandArea.PossessedObjects);
                Assert.Equal("BookOpen", ((SVGRenderer)book.Get("visual")).vectorGraphics.name);

                Assert.DoesNotContain(town.World.Log, line => line.StartsWith("System.") || line.StartsWith("SortedRendererController"));
                foreach (string sound in AnimalPurposes.SoundNames) Assert.False(town.World.Logged("no sound named " + sound), sound);
            }
        }

        [Fact]
        public void GlassesAreWornAndSwappedAndTheViolinPlaysInTheHand()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                TownTestKit.Enter(Games.Street, StreetScenes.Street1);
                Animal zenle = TownTestKit.Animal(AnimalType.ZenleTix);
                ItemGlasses glasses = TownTestKit.Item<ItemGlasses>(CorePurposes.GlassesId, g => g.GlassType == 0);
                ItemGlasses other = TownTestKit.Item<ItemGlasses>(CorePurposes.GlassesId, g => g.GlassType == 1);
                ItemInstrument violin = TownTestKit.Item<ItemInstrument>(CorePurposes.ViolinId);

                // Worn: on the eyes, and they cannot be wrapped meanwhile.
                TownTestKit.Lines(GlassesLines);
                Assert.Contains(glasses, zenle.GlassesArea.PossessedObjects);
                Assert.False(glasses.EffectManager.CanWrap);
                // The other pair takes their place; the first falls to the floor by Zenle's feet.
                TownTestKit.Lines(OtherGlassesLines);
                Assert.Contains(other, zenle.GlassesArea.PossessedObjects);
                Assert.Equal("FloorArea", glasses.transform.parent.name);
                Assert.Equal(AnimalPurposes.AnimalPosition.y, glasses.transform.position.y, 1);

                // The violin in its right hand plays its music.
                TownTestKit.Lines(ViolinLines);
                Assert.Contains(violin, zenle.RightHandArea.PossessedObjects);
                Assert.True(town.World.Logged("no sound named BGM_Instrument_Violin"));
                Assert.DoesNotContain(town.World.Log, line => line.StartsWith("System."));
            }
        }
    }
}
