// Tests: J26 mountain snowman, a head and a scarf dragged onto the snowman's body slots.
using System.Collections.Generic;
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using SVGImporter;
using TownHost;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class SnowmanTests
    {
        private static ActionAreaAttachSlot Slot(GameObject owner, string name, Vector2 localPosition)
        {
            GameObject go = owner.Child(name);
            go.layer = LayerMask.NameToLayer("Area");
            go.transform.localPosition = localPosition;
            go.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            return HolidayTestScene.Editor(go.AddComponent<ActionAreaAttachSlot>());
        }

        [Fact]
        public void HeadAndScarfDroppedOnTheBodyAssembleTheSnowman()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                ItemHolidayMountainSnowManBody body = null;
                ItemHolidayMountainSnowManHead head = null;
                ItemHolidayMountainSnowManScarf scarf = null;
                ActionAreaAttachSlot headSlot = null, scarfSlot = null;
                EffectController puff = null;
                SVGAsset scarfNormal = SVGAsset.CreatePlaceholder("scarf"), scarfWorn = SVGAsset.CreatePlaceholder("scarf-worn");
                Engine.Build(() =>
                {
                    body = scene.Item<ItemHolidayMountainSnowManBody>("SnowmanBody", new Vector2(0f, -2f), new Vector2(2f, 2f));
                    headSlot = Slot(body.gameObject, "HeadSlot", new Vector2(0f, 2f));
                    scarfSlot = Slot(body.gameObject, "ScarfSlot", new Vector2(0f, 1f));
                    puff = HolidayTestScene.Effect(body.gameObject, "Puff", (SortedRendererController)body.Get("sortedRendererController"));
                    body.Set("headSlot", headSlot).Set("scarfSlot", scarfSlot).Set("effect", puff)
                        .Set("ownedAreas", new List<ActionArea> { headSlot, scarfSlot });

                    head = scene.Item<ItemHolidayMountainSnowManHead>("SnowmanHead", new Vector2(4f, 2f), new Vector2(1f, 1f));
                    scarf = scene.Item<ItemHolidayMountainSnowManScarf>("SnowmanScarf", new Vector2(-4f, 2f), new Vector2(1f, 0.5f));
                    scarf.Set("render", scarf.gameObject.Child("Scarf").AddComponent<SVGRenderer>())
                        .Set("svgNormal", scarfNormal).Set("svgWeared", scarfWorn);
                });
                HolidayTestScene.Initialize(body);
                HolidayTestScene.Initialize(head);
                HolidayTestScene.Initialize(scarf);
                scene.SceneInitialized();
                Engine.Frame();

                // The head dragged from the side onto the body's head slot: it sits there, with a puff of snow.
                scene.Drag(head.transform.position, headSlot.transform.position);
                Engine.RunFor(1f);
                Assert.Contains(head, headSlot.PossessedObjects);
                Assert.True(Vector2.Distance(headSlot.transform.position, head.transform.position) < 0.2f);
                Assert.True(puff.isPlaying());

                // The scarf dropped on the neck is worn; picked up again it hangs loose.
                scene.Drag(scarf.transform.position, scarfSlot.transform.position);
                Engine.RunFor(1f);
                Assert.Same(scarfWorn, scarf.GetComponentInChildren<SVGRenderer>().vectorGraphics);
                Assert.Contains(scarf, scarfSlot.PossessedObjects);
                SnowManScarfSaveData saved = Assert.IsType<SnowManScarfSaveData>(HolidayTestScene.RoundTrip(scarf.GetSaveData()));
                Assert.True(saved.isWeared);

                scene.Drag(scarf.transform.position, new Vector3(-4f, 2f, 0f));
                Engine.RunFor(1f);
                Assert.Same(scarfNormal, scarf.GetComponentInChildren<SVGRenderer>().vectorGraphics);
                Assert.DoesNotContain(scarf, scarfSlot.PossessedObjects);
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }
    }
}
