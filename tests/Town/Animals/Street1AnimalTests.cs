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
                TownTestKit.Lines(AnimalPurposes.OpenDockLines);
                Assert.Equal(-3.8f, Camera.main.transform.position.y, 1);
                Assert.Equal(ObjectState.Active, shelf.CurrentState);

                // The calf put back in the dock (beside the other areas' animals it shows): parked on the shelf.
                TownTestKit.Lines(AnimalPurposes.PutBackLines);
                Assert.Contains(calf, shelf.AnimalList);
                Assert.NotNull(calf.GetComponent<AnimalDockable>());
                Assert.Equal(AnimalPurposes.CalfDockedPosition.x, calf.transform.position.x, 1);

                // The category buttons: grown-ups only hides the calf, children only shows it again.
                TownTestKit.Lines(AnimalPurposes.AdultsLines);
                Assert.Equal(ObjectState.InActiveAndHiding, calf.CurrentState);
                TownTestKit.Lines(AnimalPurposes.ChildrenLines);
                Assert.Equal(ObjectState.Active, calf.CurrentState);

                // The calf pulled up out of the dock, and put down on the floor.
                TownTestKit.Lines(AnimalPurposes.PullOutLines);
                Assert.DoesNotContain(calf, shelf.AnimalList);
                Assert.Null(calf.GetComponent<AnimalDockable>());
                Assert.Equal("FloorArea", calf.transform.parent.name);

                // The dock button again: the dock closes, the camera goes back up.
                TownTestKit.Lines(AnimalPurposes.CloseDockLines);
                Assert.Equal(0f, Camera.main.transform.position.y, 1);

                // The hat dropped on Zenle's head is worn.
                ItemHat hat = TownTestKit.Item<ItemHat>(CorePurposes.HatId);
                TownTestKit.Lines(AnimalPurposes.HatLines);
                Assert.Contains(hat, zenle.HatArea.PossessedObjects);
                Assert.Same(zenle, hat.Parent);

                // The apple held at its mouth is eaten.
                ItemConsumable apple = TownTestKit.Item<ItemConsumable>(CorePurposes.FoodId, f => f.FoodType == FoodItemTypes.Apple);
                TownTestKit.Lines(AnimalPurposes.FeedLines);
                Assert.Equal(ObjectState.InActiveAndHiding, apple.CurrentState);

                // The book put in its hand opens.
                ItemBook book = TownTestKit.Item<ItemBook>(CorePurposes.BookId);
                TownTestKit.Lines(AnimalPurposes.BookLines);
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
                TownTestKit.Lines(AnimalPurposes.GlassesLines);
                Assert.Contains(glasses, zenle.GlassesArea.PossessedObjects);
                Assert.False(glasses.EffectManager.CanWrap);
                // The other pair takes their place; the first falls to the floor by Zenle's feet.
                TownTestKit.Lines(AnimalPurposes.OtherGlassesLines);
                Assert.Contains(other, zenle.GlassesArea.PossessedObjects);
                Assert.Equal("FloorArea", glasses.transform.parent.name);
                Assert.Equal(AnimalPurposes.AnimalPosition.y, glasses.transform.position.y, 1);

                // The violin in its right hand plays its music.
                TownTestKit.Lines(AnimalPurposes.ViolinLines);
                Assert.Contains(violin, zenle.RightHandArea.PossessedObjects);
                Assert.True(town.World.Logged("no sound named BGM_Instrument_Violin"));
                Assert.DoesNotContain(town.World.Log, line => line.StartsWith("System."));
            }
        }
    }
}
