// Tests: the ship's trolley case (an ItemCase) opens and shuts on a tap; its inside takes items only while open.
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class TrollyCaseTests
    {
        [Fact]
        public void TapOpensAndShutsTheCaseAndItsInside()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                HolidayShipTrollyCase trollyCase = null;
                ItemDraggable toy = null;
                Engine.Build(() =>
                {
                    trollyCase = scene.Place(HolidayAreas.TrollyCase(), new Vector2(1f, 0f));
                    toy = scene.Item<ItemDraggable>("Toy", new Vector2(-3f, 0f), new Vector2(0.4f, 0.4f));
                });
                HolidayTestScene.Initialize(trollyCase);
                HolidayTestScene.Initialize(toy);
                scene.SceneInitialized();
                Engine.Frame();

                SVGRenderer[] open = (SVGRenderer[])trollyCase.Get("opennedRenders");
                SVGRenderer[] closed = (SVGRenderer[])trollyCase.Get("closedRenders");
                ActionAreaAttach inside = trollyCase.transform.Find("Inside").GetComponent<ActionAreaAttach>();

                // It starts shut: the closed look, the inside hidden and taking nothing.
                Assert.True(closed[0].enabled);
                Assert.All(open, r => Assert.False(r.enabled));
                Assert.Equal(ObjectState.InActiveAndHiding, inside.CurrentState);
                Assert.False(inside.CanItemTriggerArea(toy));

                // A tap opens it: the open look, the inside active and taking the toy.
                scene.Tap(trollyCase.transform.position);
                Engine.Frame();
                Assert.False(closed[0].enabled);
                Assert.All(open, r => Assert.True(r.enabled));
                Assert.Equal(ObjectState.Active, inside.CurrentState);
                Assert.True(inside.CanItemTriggerArea(toy));

                // Another tap shuts it again.
                scene.Tap(trollyCase.transform.position);
                Engine.Frame();
                Assert.True(closed[0].enabled);
                Assert.All(open, r => Assert.False(r.enabled));
                Assert.Equal(ObjectState.InActiveAndHiding, inside.CurrentState);
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }
    }
}
