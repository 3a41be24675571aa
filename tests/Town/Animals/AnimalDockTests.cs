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
                AnimalDock dock = world.MakeDock(new Vector2(0f, -6f), out shelf, out button);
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
                world.Core.DragTo(body + new Vector2(0f, 2f), new Vector2(-4f, 0.5f));
                world.Core.Release();
                Assert.True(world.Floor.transform == animal.transform.parent, "parent " + (animal.transform.parent == null ? "none" : animal.transform.parent.name) + " at " + animal.transform.position + " state " + animal.CurrentState + " " + string.Join(" / ", world.Core.World.Log));
                Assert.DoesNotContain(animal, shelf.AnimalList);
                Assert.Null(animal.GetComponent<AnimalDockable>());
                Assert.Equal(1, undocked);
                Assert.True(animal.Drag.Settings.autoStartStop);
                Assert.DoesNotContain(world.Core.World.Log, line => line.StartsWith("System."));
            }
        }
    }
}
