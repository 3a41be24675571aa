// Tests: J20 the animal dock: a sideways move on a docked animal keeps it docked (in the host's Street1), and the
// shelf's category buttons that show one kind of animal.
using DRATEREX.Town.Core;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class AnimalDockTests
    {
        [Fact]
        public void ASidewaysMoveScrollsTheShelfButLeavesTheAnimalInIt()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                // The calf is taken from the host's Street1 scene of the Street game.
                TownTestKit.Enter(Games.Street, StreetScenes.Street1);
                Animal calf = TownTestKit.Animal(AnimalType.ChildCow);
                AnimalDockArea shelf = Object.FindObjectOfType<AnimalDockArea>();
                // The host's scripted lines open the dock and put the calf back on it, so it
                // starts docked.
                TownTestKit.Lines(TownTestKit.OpenDockLines + "\n" + TownTestKit.PutBackLines);
                Assert.Contains(calf, shelf.AnimalList);

                // The press point is one unit above the calf's pivot so that it lands on the body.
                Vector3 body = calf.transform.position + Vector3.up;
                // The press moves 2 units right over 10 steps without releasing; the shelf follows
                // by the same 2 units, checked to one decimal place, instead of the calf being
                // pulled off.
                TownTestKit.Press(Camera.main, body, body + new Vector3(2f, 0f, 0f), 10);
                Assert.Equal(2f, shelf.transform.localPosition.x, 1);
                Input.SimulateRelease();
                Engine.RunFor(1f);
                Assert.Contains(calf, shelf.AnimalList);
                // The calf keeps its AnimalDockable component, so it is still treated as docked.
                Assert.NotNull(calf.GetComponent<AnimalDockable>());
            }
        }

        [Fact]
        public void CategoryButtonShowsOnlyThatKindOfAnimalOnTheShelf()
        {
            // This static setting is saved here and restored in finally, so other tests see its
            // earlier value.
            bool categoriesBefore = TownGameSettings.EnableAnimalCategoryButton;
            TownGameSettings.EnableAnimalCategoryButton = true;
            try
            {
                using (AnimalWorld world = new AnimalWorld())
                {
                    world.MakeFloor(-1f);
                    Animal adult = world.MakeAnimal("Adult", new Vector2(-3f, -0.5f));
                    // The adult uses the default type and the child is made a ChildCow, which the
                    // filter sorts into two different categories.
                    Animal child = world.MakeAnimal("Child", new Vector2(3f, -0.5f), AnimalType.ChildCow);
                    Assert.Equal(AnimalCategory.AnimalAdult, AnimalCategoryFilter.GetAnimalCategory(adult));
                    Assert.Equal(AnimalCategory.Child, AnimalCategoryFilter.GetAnimalCategory(child));
                    AnimalDockArea shelf;
                    DPRaycastReceiver button;
                    world.MakeDock(new Vector2(0f, -6f), out shelf, out button, true);
                    // The scene is initialized only after the floor, animals and dock all exist.
                    world.SceneInitialized();

                    // Opened: the category buttons slide in; both animals are put on the shelf.
                    world.Core.Tap(button.transform.position);
                    // One second gives the category buttons time to slide in.
                    Engine.RunFor(1f);
                    // Each drag starts above an animal and ends on the shelf near the dock at y
                    // -6.
                    world.Core.Drag(new Vector2(-3f, 0.5f), new Vector2(-2f, -5f));
                    world.Core.Drag(new Vector2(3f, 0.5f), new Vector2(2f, -5f));
                    Assert.Equal(2, shelf.AnimalList.Count);

                    // The child button: the adult drops out of sight, the child stays on the shelf.
                    world.Core.Tap(world.CategoryButtons[AnimalCategory.Child].transform.position);
                    Engine.RunFor(1f);
                    // The cast makes the expected array match the list's element type, so the two
                    // compare equal only when the child alone is listed.
                    Assert.Equal(new[] { (ItemDraggable)child }, shelf.AnimalList.ToArray());
                    Assert.Equal(ObjectState.InActiveAndHiding, adult.CurrentState);
                    Assert.Equal(ObjectState.Active, child.CurrentState);
                    // The adult is hidden and still held by the shelf; the filter only takes it
                    // out of the visible list.
                    Assert.Contains(adult, shelf.PossessedObjects);
                    // The selected category's button is shown by scaling its parent to 1.25.
                    Assert.Equal(new Vector3(1.25f, 1.25f, 1.25f), world.CategoryButtons[AnimalCategory.Child].transform.parent.localScale);
                    // Each button's art switches between its "Selected" and "Unselected" graphics.
                    Assert.Equal("ChildSelected", world.CategoryArt[AnimalCategory.Child].vectorGraphics.name);
                    Assert.Equal("AnimalAdultUnselected", world.CategoryArt[AnimalCategory.AnimalAdult].vectorGraphics.name);

                    // The adult button: the other way round.
                    world.Core.Tap(world.CategoryButtons[AnimalCategory.AnimalAdult].transform.position);
                    Engine.RunFor(1f);
                    Assert.Equal(new[] { (ItemDraggable)adult }, shelf.AnimalList.ToArray());
                    Assert.Equal(ObjectState.Active, adult.CurrentState);
                    Assert.Equal(ObjectState.InActiveAndHiding, child.CurrentState);
                    // No logged line starting with "System." means no exception was reported
                    // during the taps.
                    Assert.DoesNotContain(world.Core.World.Log, line => line.StartsWith("System."));
                }
            }
            finally
            {
                // Restored in finally even if an assert fails.
                TownGameSettings.EnableAnimalCategoryButton = categoriesBefore;
            }
        }
    }
}
