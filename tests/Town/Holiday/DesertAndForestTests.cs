// Tests: J26 desert wood chest (the lid shuts the treasure in) and forest fire extinguisher (sprays while carried).
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    /// <summary>
    /// Same Engine collection as the other tests, so none of them run at the same time.
    /// </summary>
    [Collection("Engine")]
    public class DesertAndForestTests
    {
        [Fact]
        public void LidOnTheWoodChestShutsTheTreasureInAndTakingItOffOpensIt()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                HolidayDesertWoodChest chest = null;
                ActionAreaAttach inside = null;
                ActionAreaAttachSlot lidSlot = null;
                ItemDraggable treasure = null, lid = null;
                // The chest's area and slot are private fields, read by reflection inside Build,
                // where the chest is placed.
                Engine.Build(() =>
                {
                    chest = scene.Place(HolidayAreas.WoodChest(), new Vector2(0f, -2f));
                    inside = (ActionAreaAttach)chest.Get("itemArea");
                    lidSlot = (ActionAreaAttachSlot)chest.Get("coverSlot");
                    treasure = scene.Place(HolidayAreas.GoldCup(), new Vector2(-4f, 2f));
                    // The lid is a plain 2 x 0.4 draggable made by scene.Item, not placed from
                    // HolidayAreas like the chest and cup.
                    lid = scene.Item<ItemDraggable>("ChestLid", new Vector2(4f, 2f), new Vector2(2f, 0.4f));
                });
                // Each item is initialized before SceneInitialized is called on the scene.
                HolidayTestScene.Initialize(chest);
                HolidayTestScene.Initialize(treasure);
                HolidayTestScene.Initialize(lid);
                scene.SceneInitialized();
                Engine.Frame();

                // The gold cup put into the open chest.
                scene.Drag(treasure.transform.position, inside.transform.position);
                // One second of run time lets each drop settle before its checks.
                Engine.RunFor(1f);
                Assert.Contains(treasure, inside.PossessedObjects);
                Assert.True(treasure.gameObject.activeInHierarchy);

                // The lid on: the inside is shut away with the cup in it.
                scene.Drag(lid.transform.position, lidSlot.transform.position);
                Engine.RunFor(1f);
                Assert.Contains(lid, lidSlot.PossessedObjects);
                Assert.False(inside.gameObject.activeSelf);
                // activeInHierarchy is false when the cup or any parent is inactive, so this
                // passes once the cup is hidden along with the inside area, whatever the cup's own
                // activeSelf.
                Assert.False(treasure.gameObject.activeInHierarchy);

                // The lid taken off again: the cup is there to take.
                scene.Drag(lid.transform.position, new Vector3(4f, 2f, 0f));
                Engine.RunFor(1f);
                Assert.DoesNotContain(lid, lidSlot.PossessedObjects);
                Assert.True(inside.gameObject.activeSelf);
                Assert.True(treasure.gameObject.activeInHierarchy);
                // The cup is still listed in the area after the area has been switched off and on
                // again.
                Assert.Contains(treasure, inside.PossessedObjects);
                // A logged line starting with "System." would be the text of a .NET exception such
                // as System.NullReferenceException, so no such line may appear.
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }

        [Fact]
        public void ExtinguisherSpraysOnlyWhileCarried()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                ItemHolidayForestExtinguisher extinguisher = null;
                GameObject idle = null, running = null;
                EffectController spray = null;
                Engine.Build(() =>
                {
                    extinguisher = scene.Place(HolidayAreas.Extinguisher(), new Vector2(-3f, 0f));
                    // The idle look, the spraying look and the effect are private fields, read by
                    // reflection.
                    idle = (GameObject)extinguisher.Get("svgIdle");
                    running = (GameObject)extinguisher.Get("svgRunning");
                    spray = (EffectController)extinguisher.Get("effect");
                });
                HolidayTestScene.Initialize(extinguisher);
                scene.SceneInitialized();
                Engine.Frame();
                Assert.True(idle.activeSelf);
                Assert.False(running.activeSelf);

                // Held and moved: the foam sprays and the spraying look shows.
                Input.SimulateTouch(scene.Screen(extinguisher.transform.position));
                Engine.Frame();
                // The move is followed by half a second of run time rather than a single frame
                // before the spray is checked.
                Input.SimulateMove(scene.Screen(new Vector3(0f, 1f, 0f)));
                Engine.RunFor(0.5f);
                Assert.True(spray.isPlaying());
                Assert.True(running.activeSelf);
                Assert.False(idle.activeSelf);

                // Put down: it stops.
                Input.SimulateRelease();
                // After the release, a single frame must be enough for the spray to stop and the
                // idle look to return.
                Engine.Frame();
                Assert.False(spray.isPlaying());
                Assert.True(idle.activeSelf);
                Assert.False(running.activeSelf);
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }
    }
}
