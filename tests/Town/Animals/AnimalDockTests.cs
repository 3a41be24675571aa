// Tests: J20 the animal dock, opened with its button, an animal put back on the shelf, pulled up out of it
// again (a sideways move keeps it docked), and the shelf's category buttons that show one kind of animal.
using DRATEREX.Town.Core;
using TownHost;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class AnimalDockTests
    {
        [Fact]
        public void AnimalIsPutBackOnTheShelfAndPulledUpOutOfIt()
        {
            using (AnimalWorld world = new AnimalWorld())
            {
                world.MakeFloor(-1f);
                Animal animal = world.MakeAnimal("Animal", new Vector2(3f, -0.5f));
                AnimalDockArea shelf;
                DPRaycastReceiver button;
                world.MakeDock(new Vector2(0f, -6f), out shelf, out button);
                world.SceneInitialized();
                int docked = 0, undocked = 0;
                animal.OnAttachToDock += () => docked++;
                animal.OnDettachFromDock += () => undocked++;

                // The button opens the shelf: the camera goes down to show it.
                world.Core.Tap(button.transform.position);
                Engine.RunFor(1f);
                Assert.True(world.Core.Camera.transform.position.y < -3f);
                Assert.Equal(ObjectState.Active, shelf.CurrentState);

                // Put back: dropped on the shelf, it is parked there and can be pulled out.
                world.Core.Drag(new Vector2(3f, 0.5f), new Vector2(2f, -5f));
                Assert.Contains(animal, shelf.PossessedObjects);
                Assert.Contains(animal, shelf.AnimalList);
                Assert.Equal(1, docked);
                Assert.NotNull(animal.GetComponent<AnimalDockable>());
                Assert.Equal(0f, animal.transform.localPosition.x, 2);
                Vector2 parked = animal.transform.position;

                // A sideways move scrolls the shelf but leaves the animal in it.
                Vector2 body = parked + new Vector2(0f, 1f);
                world.Core.Drag(body, body + new Vector2(2f, 0f));
                Assert.Contains(animal, shelf.PossessedObjects);

                // Pulled up: it leaves the shelf and follows the finger to the floor.
                body = (Vector2)animal.transform.position + new Vector2(0f, 1f);
                world.Core.DragTo(body, body + new Vector2(0f, 2f), 4);
                Assert.DoesNotContain(animal, shelf.PossessedObjects);
                // The finger holds the animal where it took it up: drop its feet on the floor.
                Vector2 hold = body + new Vector2(0f, 2f) - (Vector2)animal.transform.position;
                Vector2 target = new Vector2(-4f, -0.8f) + hold;
                for (int i = 1; i <= 40; i++)
                {
                    Input.SimulateMove(world.Core.Screen(Vector2.Lerp(body + new Vector2(0f, 2f), target, Mathf.Min(1f, i / 10f))));
                    Engine.Frame();
                }
                world.Core.Release();
                Assert.Same(world.Floor.transform, animal.transform.parent);
                Assert.DoesNotContain(animal, shelf.AnimalList);
                Assert.Null(animal.GetComponent<AnimalDockable>());
                Assert.Equal(1, undocked);
                Assert.True(animal.Drag.Settings.autoStartStop);
                Assert.DoesNotContain(world.Core.World.Log, line => line.StartsWith("System."));
            }
        }

        [Fact]
        public void CategoryButtonShowsOnlyThatKindOfAnimalOnTheShelf()
        {
            bool categoriesBefore = TownGameSettings.EnableAnimalCategoryButton;
            TownGameSettings.EnableAnimalCategoryButton = true;
            try
            {
                using (AnimalWorld world = new AnimalWorld())
                {
                    world.MakeFloor(-1f);
                    Animal adult = world.MakeAnimal("Adult", new Vector2(-3f, -0.5f));
                    Animal child = world.MakeAnimal("Child", new Vector2(3f, -0.5f), AnimalType.ChildCow);
                    Assert.Equal(AnimalCategory.AnimalAdult, AnimalCategoryFilter.GetAnimalCategory(adult));
                    Assert.Equal(AnimalCategory.Child, AnimalCategoryFilter.GetAnimalCategory(child));
                    AnimalDockArea shelf;
                    DPRaycastReceiver button;
                    world.MakeDock(new Vector2(0f, -6f), out shelf, out button, true);
                    world.SceneInitialized();

                    // Opened: the category buttons slide in; both animals are put on the shelf.
                    world.Core.Tap(button.transform.position);
                    Engine.RunFor(1f);
                    world.Core.Drag(new Vector2(-3f, 0.5f), new Vector2(-2f, -5f));
                    world.Core.Drag(new Vector2(3f, 0.5f), new Vector2(2f, -5f));
                    Assert.Equal(2, shelf.AnimalList.Count);

                    // The child button: the adult drops out of sight, the child stays on the shelf.
                    world.Core.Tap(world.CategoryButtons[AnimalCategory.Child].transform.position);
                    Engine.RunFor(1f);
                    Assert.Equal(new[] { (ItemDraggable)child }, shelf.AnimalList.ToArray());
                    Assert.Equal(ObjectState.InActiveAndHiding, adult.CurrentState);
                    Assert.Equal(ObjectState.Active, child.CurrentState);
                    Assert.Contains(adult, shelf.PossessedObjects);
                    Assert.Equal(new Vector3(1.25f, 1.25f, 1.25f), world.CategoryButtons[AnimalCategory.Child].transform.parent.localScale);
                    Assert.Equal("ChildSelected", world.CategoryArt[AnimalCategory.Child].vectorGraphics.name);
                    Assert.Equal("AnimalAdultUnselected", world.CategoryArt[AnimalCategory.AnimalAdult].vectorGraphics.name);

                    // The adult button: the other way round.
                    world.Core.Tap(world.CategoryButtons[AnimalCategory.AnimalAdult].transform.position);
                    Engine.RunFor(1f);
                    Assert.Equal(new[] { (ItemDraggable)adult }, shelf.AnimalList.ToArray());
                    Assert.Equal(ObjectState.Active, adult.CurrentState);
                    Assert.Equal(ObjectState.InActiveAndHiding, child.CurrentState);
                    Assert.DoesNotContain(world.Core.World.Log, line => line.StartsWith("System."));
                }
            }
            finally
            {
                TownGameSettings.EnableAnimalCategoryButton = categoriesBefore;
            }
        }
    }
}
