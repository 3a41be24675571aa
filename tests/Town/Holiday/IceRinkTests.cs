// Tests: J26 ice rink, a puck let go on the ice glides on in the throw's direction; a stick swung through it hits it.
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
    public class IceRinkTests
    {
        [Fact]
        public void PuckGlidesOnTheIceAndTheStickHitsIt()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                int areaLayer = LayerMask.NameToLayer("Area");
                HolidayMountainSkateArea rink = null;
                ItemHolidayMountainIceHockey puck = null;
                ItemHolidayMountainIceHockeyStick stick = null;
                Engine.Build(() =>
                {
                    GameObject rinkObject = new GameObject("HockeyRink");
                    rinkObject.layer = areaLayer;
                    rinkObject.transform.position = new Vector3(0f, -1f, 0f);
                    rinkObject.AddComponent<BoxCollider2D>().size = new Vector2(12f, 4f);
                    rink = HolidayTestScene.Editor(rinkObject.AddComponent<HolidayMountainSkateArea>());

                    puck = scene.Item<ItemHolidayMountainIceHockey>("Puck", new Vector2(-4f, -1f), new Vector2(0.6f, 0.4f));
                    List<SVGAsset> pucks = HolidayTestScene.Art("puck", 2, 0.6f, 0.4f);
                    puck.Set("svgRender", puck.gameObject.Child("Graphic").AddComponent<SVGRenderer>()).Set("svgList", pucks);
                    GameObject check = puck.gameObject.Child("StickCheck");
                    check.layer = areaLayer;
                    check.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
                    IceHockeyStickCheckArea checkArea = HolidayTestScene.Editor(check.AddComponent<IceHockeyStickCheckArea>());
                    checkArea.Set("parent", puck);
                    puck.Set("ownedAreas", new List<ActionArea> { checkArea });
                    Engine.CallMessage(puck, "OnValidate");

                    stick = scene.Item<ItemHolidayMountainIceHockeyStick>("HockeyStick", new Vector2(5f, 3f), new Vector2(0.5f, 1.5f));
                });
                rink.Initialize();
                HolidayTestScene.Initialize(puck);
                HolidayTestScene.Initialize(stick);
                scene.SceneInitialized();
                Engine.Frame();

                // Thrown to the right and let go on the ice: it lands on the rink and slides on.
                scene.Drag(puck.transform.position, new Vector3(-1f, -1f, 0f), 6);
                Assert.Contains(puck, rink.PossessedObjects);
                float letGo = puck.transform.position.x;
                Engine.RunFor(1.5f);
                Assert.True(puck.transform.position.x > letGo + 0.5f, "puck at " + puck.transform.position + " let go at " + letGo);
                Assert.True(world.Logged("Mountains_HockeyRink_Slow"));

                // The stick swung down through the puck: the puck is hit away along the swing.
                Vector3 before = puck.transform.position;
                scene.Drag(stick.transform.position, before + new Vector3(0.2f, 0f, 0f), 8);
                Engine.RunFor(1.5f);
                Assert.True(world.Logged("Mountains_HockeyRink_Hockey"));
                Assert.True(puck.transform.position.y < before.y - 0.2f, "puck at " + puck.transform.position + " was at " + before);
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }
    }
}
