// Tests: J20 a book in an animal's hand (it opens, and closes out of it), a tray with food taken at the mouth,
// and its limbs swinging while it is dragged. (Feeding and the instrument in a hand: Street1AnimalTests.)
using System.Collections.Generic;
using DRATEREX.Town;
using DRATEREX.Town.Core;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class AnimalFeedAndHandTests
    {
        [Fact]
        public void BookOpensInTheAnimalsHandAndClosesOutOfIt()
        {
            using (AnimalWorld world = new AnimalWorld())
            {
                SVGAsset closed = SVGAsset.CreatePlaceholder("BookClosed", 0.6f, 0.8f);
                SVGAsset open = SVGAsset.CreatePlaceholder("BookOpen", 1.2f, 0.8f);
                Resources.Register(AnimalPurposes.BooksPath, AnimalPurposes.Books(closed, open));
                world.MakeFloor();
                Animal animal = world.MakeAnimal("Animal", new Vector2(0f, -0.5f));
                ItemBook book = world.MakeBook("Book", new Vector2(-6f, 0f));
                SVGRenderer bookArt = (SVGRenderer)book.Get("visual");

                // The book in the left hand is opened; taken out of the hand it is closed again.
                Vector3 leftHand = animal.LeftHandArea.transform.position;
                world.Core.Drag(new Vector2(-6f, 0f), leftHand);
                Assert.Contains(book, animal.LeftHandArea.PossessedObjects);
                Assert.Same(open, bookArt.vectorGraphics);
                Assert.Equal(1.2f, book.GetComponent<BoxCollider2D>().size.x, 2);
                world.Core.Drag(book.transform.position + new Vector3(0f, 0.3f, 0f), new Vector3(-6f, 0f, 0f));
                Assert.DoesNotContain(book, animal.LeftHandArea.PossessedObjects);
                Assert.Same(closed, bookArt.vectorGraphics);
                Assert.DoesNotContain(world.Core.World.Log, line => line.StartsWith("System."));
            }
        }

        [Fact]
        public void TrayWithFoodBehindAToyIsTakenAtTheMouth()
        {
            using (AnimalWorld world = new AnimalWorld())
            {
                world.MakeFloor();
                Animal animal = world.MakeAnimal("Animal", new Vector2(0f, -0.5f));
                ItemDraggable tray = world.Core.MakeItem<ItemDraggable>("Tray", new Vector2(-6f, 0f), (go, i) =>
                {
                    go.GetComponent<BoxCollider2D>().size = new Vector2(3f, 1f);
                    i.Set("ownedAreas", new List<ActionArea> { CorePurposes.Area<ActionAreaAttach>(go, "TrayArea", new Vector3(-5f, 0f, 0f), new Vector2(2f, 1f)) });
                });
                ActionAreaAttach trayArea = tray.GetSaveableAreas()[0];
                ItemDraggable toy = world.Core.MakeItem<ItemDraggable>("Toy", new Vector2(-4f, 3f));
                ItemConsumable apple = world.Core.MakeItem<ItemConsumable>("Apple", new Vector2(-2f, 3f));
                world.Core.Drag(new Vector2(-4f, 3f), new Vector2(-5f, 0f));
                world.Core.Drag(new Vector2(-2f, 3f), new Vector2(-4.5f, 0f));
                Assert.Equal(new List<SaveableObject> { toy, apple }, trayArea.PossessedObjects);

                // The toy has nothing to eat, the apple behind it has: the tray goes to the mouth and the apple is eaten.
                Vector3 mouth = animal.GetComponentInChildren<ActionAreaAnimalMouth>().transform.position;
                world.Core.Drag(new Vector2(-7f, 0f), new Vector2(mouth.x - 1f, mouth.y));
                Assert.Equal(ObjectState.InActiveAndHiding, apple.CurrentState);
            }
        }

        [Fact]
        public void ArmsSwingAgainstTheDragAndSettleWhenStill()
        {
            using (AnimalWorld world = new AnimalWorld())
            {
                world.MakeFloor();
                Animal animal = world.MakeAnimal("Animal", new Vector2(-6f, -0.5f));
                Transform arm = animal.transform.Find("Body/LeftArm");
                Vector2 from = new Vector2(-6f, 0.5f);
                Input.SimulateTouch(world.Core.Screen(from));
                Engine.Frame();
                float maxAngle = 0f;
                // Dragged to the right: the arm trails behind, toward 180 degrees.
                for (int i = 1; i <= 20; i++)
                {
                    Input.SimulateMove(world.Core.Screen(from + new Vector2(0.6f * i, 0f)));
                    Engine.Frame();
                    maxAngle = Mathf.Max(maxAngle, arm.localEulerAngles.z);
                }
                Assert.InRange(maxAngle, 60f, 200f);
                // Held still, the arm eases back to its default angle.
                for (int i = 0; i < 90; i++)
                {
                    Engine.Frame();
                }
                float settled = arm.localEulerAngles.z;
                Assert.True(settled < 5f || settled > 355f, "arm at " + settled);
                world.Core.Release();
                Assert.DoesNotContain(world.Core.World.Log, line => line.StartsWith("System."));
            }
        }
    }
}
