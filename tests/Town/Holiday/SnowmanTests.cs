// Tests: J26 mountain snowman, a head and a scarf dragged onto the snowman's body slots.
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
    /// Sharing the "Engine" xUnit collection makes these tests run one after another rather than in
    /// parallel, since they all drive the static Engine.
    /// </summary>
    [Collection("Engine")]
    public class SnowmanTests
    {
        [Fact]
        public void HeadAndScarfDroppedOnTheBodyAssembleTheSnowman()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                // These are declared outside the build lambda so the lambda can assign them and
                // the steps after Engine.Build can read them.
                ItemHolidayMountainSnowManBody body = null;
                ItemHolidayMountainSnowManHead head = null;
                ItemHolidayMountainSnowManScarf scarf = null;
                ActionAreaAttachSlot headSlot = null, scarfSlot = null;
                EffectController puff = null;
                // Two separate placeholder assets let Assert.Same below tell the worn look from
                // the normal one by reference.
                SVGAsset scarfNormal = SVGAsset.CreatePlaceholder("scarf"), scarfWorn = SVGAsset.CreatePlaceholder("scarf-worn");
                Engine.Build(() =>
                {
                    body = scene.Place(HolidayAreas.SnowmanBody(), new Vector2(0f, -2f));
                    headSlot = (ActionAreaAttachSlot)body.Get("headSlot");
                    scarfSlot = (ActionAreaAttachSlot)body.Get("scarfSlot");
                    puff = (EffectController)body.Get("effect");
                    head = scene.Place(HolidayAreas.Item<ItemHolidayMountainSnowManHead>("SnowmanHead", new Vector2(1f, 1f)), new Vector2(4f, 2f));
                    scarf = scene.Place(HolidayAreas.SnowmanScarf(scarfNormal, scarfWorn), new Vector2(-4f, 2f));
                });
                // Each placed item is initialized before the scene reports itself initialized, and
                // one frame runs before any input.
                HolidayTestScene.Initialize(body);
                HolidayTestScene.Initialize(head);
                HolidayTestScene.Initialize(scarf);
                scene.SceneInitialized();
                Engine.Frame();

                // The head dragged from the side onto the body's head slot: it sits there, with a puff of snow.
                scene.Drag(head.transform.position, headSlot.transform.position);
                // A second of simulated time lets the drop finish before the slot's contents and
                // the head's position are checked.
                Engine.RunFor(1f);
                Assert.Contains(head, headSlot.PossessedObjects);
                // A tolerance of 0.2 units, rather than exact equality, lets small offsets after
                // the drop still pass.
                Assert.True(Vector2.Distance(headSlot.transform.position, head.transform.position) < 0.2f);
                Assert.True(puff.isPlaying());

                // The scarf dropped on the neck is worn; picked up again it hangs loose.
                scene.Drag(scarf.transform.position, scarfSlot.transform.position);
                Engine.RunFor(1f);
                Assert.Same(scarfWorn, scarf.GetComponentInChildren<SVGRenderer>().vectorGraphics);
                Assert.Contains(scarf, scarfSlot.PossessedObjects);
                // The save data goes through RoundTrip before the check, so the worn flag must
                // survive that trip; IsType both checks the type and returns the cast value.
                SnowManScarfSaveData saved = Assert.IsType<SnowManScarfSaveData>(TownTestKit.RoundTrip(scarf.GetSaveData()));
                Assert.True(saved.isWeared);

                // The scarf is dragged back to (-4, 2), the point where it was first placed.
                scene.Drag(scarf.transform.position, new Vector3(-4f, 2f, 0f));
                Engine.RunFor(1f);
                Assert.Same(scarfNormal, scarf.GetComponentInChildren<SVGRenderer>().vectorGraphics);
                Assert.DoesNotContain(scarf, scarfSlot.PossessedObjects);
                // Any world log line beginning with "System." fails the test, whatever the asserts
                // above found.
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }
    }
}
