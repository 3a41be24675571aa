// Tests: J26 wild animals, idle and active animations from the WildAnimalManager data; a tap makes one active,
// a butterfly net held over one catches it into its bag, and a caught animal only idles.
using System.Collections.Generic;
using System.Reflection;
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    /// <summary>The WildAnimalManager asset and wild animals built as their prefabs are.</summary>
    public static class WildAnimalTestData
    {
        /// <summary>
        /// Registers the manager asset under its Resources path: per kind two idle frames (played once) and
        /// three active frames (looped twice), art named Kind-idle0, Kind-active0...
        /// </summary>
        public static WildAnimalManager Register(params WildAnimalTypes[] types)
        {
            return HolidayAreas.RegisterWildAnimals(types);
        }

        /// <summary>A wild animal: its visual with the frame animator on it, catch collider, kind; validated.</summary>
        public static ItemWildAnimal Build(HolidayTestScene scene, string name, WildAnimalTypes type)
        {
            ItemWildAnimal animal = null;
            Engine.Build(() => animal = scene.Place(HolidayAreas.WildAnimal(name, type), Vector2.zero));
            // The editor validates the object once its fields are set.
            Engine.CallMessage(animal, "OnValidate");
            return animal;
        }
    }

    [Collection("Engine")]
    public class WildAnimalTests
    {
        [Fact]
        public void TappedAnimalPlaysItsActiveAnimationThenRestsAndCaughtOneOnlyIdles()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                WildAnimalTestData.Register(WildAnimalTypes.Bee);
                ItemWildAnimal bee = WildAnimalTestData.Build(scene, "Bee", WildAnimalTypes.Bee);
                SVGRenderer visual = bee.GetComponentInChildren<SVGRenderer>();
                StreetSVGAnimator animator = (StreetSVGAnimator)bee.Get("svgAnimation");
                HolidayTestScene.Initialize(bee);

                // Validated from the manager's data: resting art, collider sized to it, treat point placed.
                Assert.Equal("Bee-idle0", visual.vectorGraphics.name);
                Assert.Equal(0.5f, bee.transform.Find("Treat").localPosition.y, 3);

                int started = 0, finished = 0;
                bee.OnActiveAnimationStart += a => started++;
                bee.OnActiveAnimationFinished += a => finished++;
                scene.SceneInitialized();

                // A tap: the active animation starts at once, looped, with the bee's buzz.
                scene.Tap(bee.transform.position);
                Engine.Frame();
                Assert.Equal(1, started);
                Assert.True(bee.IsPlayingActiveAnimation);
                Assert.True(animator.isPlaying);
                Assert.Equal(DRATEREX.Town.Core.WrapMode.LOOP, animator.wrapMode);
                Assert.StartsWith("Bee-active", visual.vectorGraphics.name);
                Assert.True(world.Logged("Woods_Bee"));

                // Two loops of three frames later it is done, and the next animation is only scheduled.
                Assert.True(Engine.RunUntil(() => finished == 1, 5f));
                Assert.False(bee.IsPlayingActiveAnimation);
                Assert.False(animator.isPlaying);

                // Caught in the net's area: from now on only idle animations, every 2 to 3 seconds.
                GameObject net = new GameObject("Net");
                HolidayButterflyArea netArea = HolidayAreas.Editor(net.AddComponent<HolidayButterflyArea>());
                bee.OnAttachedToArea(netArea);
                // (an animation already scheduled before the catch still plays)
                Engine.RunFor(3.5f);
                started = 0;
                Engine.RunFor(12f);
                Assert.Equal(0, started);
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }

        [Fact]
        public void ButterflyNetSweptOverABeeFromItsRightCatchesItInTheNetsBag()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                WildAnimalTestData.Register(WildAnimalTypes.Bee);
                ItemWildAnimal bee = WildAnimalTestData.Build(scene, "Bee", WildAnimalTypes.Bee);
                ItemHolidayButterflyNet net = null;
                ActionAreaAttach floor = null;
                Engine.Build(() =>
                {
                    net = scene.Place(HolidayAreas.ButterflyNet(), new Vector2(4f, -3f));
                    // Only the forest's butterfly net (by its item id) catches.
                    net.ItemId = HolidayAreas.Id(HolidayScenes.Forest, (int)HolidayForestItems.ButterflyNet);
                    floor = CorePurposes.Area<ActionAreaAttach>(null, "Floor", new Vector3(0f, -3f, 0f), new Vector2(16f, 4f));
                });
                HolidayTestScene.Initialize(bee);
                HolidayTestScene.Initialize(net);
                floor.Initialize();
                // The bee stands on the floor (an animal is caught out of the area it is in).
                Assert.True(floor.ForceTriggerAction(bee, new Vector2(-2f, -3f)));
                scene.SceneInitialized();
                Engine.Frame();
                ActionAreaAttach bag = (ActionAreaAttach)net.Get("catchArea");

                // The net carried over the bee and held there, its ring just right of the bee: the bee goes into the bag.
                Vector3 ring = ((Transform)net.Get("catchPoint")).localPosition;
                Vector3 over = new Vector3(-2f + 0.2f - ring.x, -3f + 0.2f - ring.y, 0f);
                Input.SimulateTouch(scene.Screen(net.transform.position));
                Engine.Frame();
                for (int i = 1; i <= 10; i++)
                {
                    Input.SimulateMove(scene.Screen(Vector3.Lerp(new Vector3(4f, -3f, 0f), over, i / 10f)));
                    Engine.Frame();
                }
                Engine.RunFor(0.3f);
                Input.SimulateRelease();
                Engine.RunFor(0.5f);
                Assert.Contains(bee, bag.PossessedObjects);
                Assert.Equal(bag.transform, bee.transform.parent);
                Assert.DoesNotContain(bee, floor.PossessedObjects);
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }
    }
}
