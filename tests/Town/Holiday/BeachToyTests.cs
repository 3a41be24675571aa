// Tests: the beach's volleyball sounds when it settles in an attach area it is dropped in (not when restored
// while the town loads); the surfboard sprays and sounds only while it is dragged, and stays where it is dropped.
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class BeachToyTests
    {
        [Fact]
        public void VolleyballSoundsWhenItSettlesInTheAreaItIsDroppedIn()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                HolidayShipTrollyCase trollyCase = null;
                ItemDraggable ball = null;
                Engine.Build(() =>
                {
                    trollyCase = scene.Place(HolidayAreas.TrollyCase(), new Vector2(2f, 0f));
                    ball = scene.Place(HolidayAreas.Volleyball(), new Vector2(-3f, 0f));
                });
                Assert.IsType(HolidayAreas.VolleyballType, ball);
                HolidayTestScene.Initialize(trollyCase);
                HolidayTestScene.Initialize(ball);
                scene.SceneInitialized();
                Engine.Frame();
                scene.Tap(trollyCase.transform.position);
                Engine.RunFor(0.5f);
                Assert.False(world.Logged("Beach_Volleyball"));

                // Dropped in the open case: it settles there and sounds once.
                scene.Drag(ball.transform.position, trollyCase.transform.position);
                Engine.RunFor(1f);
                Assert.Single(world.Log.FindAll(l => l.Contains("Beach_Volleyball")));
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }

        [Fact]
        public void SurfboardSpraysAndSoundsOnlyWhileDragged()
        {
            using (World world = new World())
            {
                HolidayTestScene scene = new HolidayTestScene();
                BeachSurfboard board = null;
                Engine.Build(() => board = scene.Place(HolidayAreas.Surfboard("Beach_SurfBoard"), new Vector2(-2f, -1f)));
                HolidayTestScene.Initialize(board);
                scene.SceneInitialized();
                Engine.Frame();
                EffectController[] sprays = (EffectController[])board.Get("boardEffect");
                Assert.Equal(2, sprays.Length);
                Assert.All(sprays, e => Assert.False(e.isPlaying()));

                // Held and moved: both sprays play and its sound is asked for.
                Vector2 from = scene.Screen(board.transform.position);
                Vector2 to = scene.Screen(new Vector3(1f, 1f, 0f));
                Input.SimulateTouch(from);
                Engine.Frame();
                for (int i = 1; i <= 5; i++)
                {
                    Input.SimulateMove(Vector2.Lerp(from, to, i / 5f));
                    Engine.Frame();
                }
                Assert.All(sprays, e => Assert.True(e.isPlaying()));
                Assert.True(world.Logged("Beach_SurfBoard"));

                // Let go: the sprays stop and the board stays where it was dropped.
                Input.SimulateRelease();
                Engine.RunFor(1f);
                Assert.All(sprays, e => Assert.False(e.isPlaying()));
                Assert.InRange(board.transform.position.x, 0.8f, 1.2f);
                Assert.InRange(board.transform.position.y, 0.8f, 1.2f);
                Assert.DoesNotContain(world.Log, line => line.StartsWith("System."));
            }
        }
    }
}
