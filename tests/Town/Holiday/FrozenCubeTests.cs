// Tests: J26 mountain frozen cube, a wild animal dropped in is frozen; a touch breaks the ice and lets it go.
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
    public class FrozenCubeTests
    {
        [Fact]
        public void AnimalDroppedInTheCubeIsFrozenUntilTheIceIsBroken()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                WildAnimalTestData.Register(WildAnimalTypes.Penguin);
                ItemWildAnimal penguin = WildAnimalTestData.Build(scene, "Penguin", WildAnimalTypes.Penguin);
                penguin.transform.position = new Vector3(4f, 2f, 0f);

                HolidayMountainFrozenCube cube = null;
                StreetSVGAnimator idle = null, breaking = null;
                GameObject touchArea = null;
                Engine.Build(() =>
                {
                    // The ice block stands in the scene (a static owner holds its slot).
                    cube = HolidayAreas.FrozenCube(null);
                    idle = (StreetSVGAnimator)cube.Get("idleAnimation");
                    breaking = (StreetSVGAnimator)cube.Get("breakAnimation");
                    touchArea = (GameObject)cube.Get("TouchArea");
                });
                cube.Initialize();
                HolidayTestScene.Initialize(penguin);
                scene.SceneInitialized();
                Engine.Frame();

                // Dropped into the cube: frozen in, shown inside the ice, the cube takes nothing more.
                scene.Drag(penguin.transform.position, cube.transform.position);
                Engine.RunFor(1f);
                Assert.Contains(penguin, cube.PossessedObjects);
                Assert.True(touchArea.activeSelf);
                Assert.True(idle.gameObject.activeSelf);
                Assert.False(cube.GetComponent<BoxCollider2D>().enabled);

                // A touch on the ice (its TouchArea calls OnTouch): the break plays, the ice goes after frame 6.
                cube.OnTouch();
                Assert.True(breaking.isPlaying);
                Assert.False(touchArea.activeSelf);
                Assert.True(world.Logged("Mountains_Icebreak"));
                Assert.True(Engine.RunUntil(() => !breaking.isPlaying, 3f));
                Assert.False(idle.gameObject.activeSelf);

                // Released: it plays its lively animation at once, and the cube takes items again.
                Engine.Frame();
                Assert.True(penguin.IsPlayingActiveAnimation);
                Assert.True(cube.GetComponent<BoxCollider2D>().enabled);
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }
    }
}
