// Tests: J26 ice rink, a puck let go on the ice glides on in the throw's direction; a stick swung through it hits it.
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
                    rink = HolidayAreas.HockeyRink(new GameObject("Place"));
                    puck = scene.Place(HolidayAreas.Puck(), new Vector2(-4f, -1f));
                    stick = scene.Place(HolidayAreas.HockeyStick(), new Vector2(5f, 3f));
                });
                Engine.CallMessage(puck, "OnValidate");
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
