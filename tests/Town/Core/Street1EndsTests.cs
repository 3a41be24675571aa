// Tests: the host's Street1 at the floor's ends (J18, J21), driven by screen touches as the README's input lines
// give them: at the left end the sausage cooks on the grill and a stuffing combines with the wrapper; at the right
// end a cup held under the tap fills, the duck floats in the pool and an item dropped on the stairs takes the camera
// to the upper floor; in the start view the camera follows an item held at the screen edge.
using DRATEREX.Town.Core;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class Street1EndsTests
    {
        private static void DragWorld(Vector3 from, Vector3 to)
        {
            TownTestKit.DragScreen(TownEditor.ScreenPoint(Camera.main, from), TownEditor.ScreenPoint(Camera.main, to), 1f);
        }

        private static void PanToLeftEnd()
        {
            Engine.RunFor(3f);
            for (int i = 0; i < 3; i++) TownTestKit.DragScreen(new Vector2(300f, 600f), new Vector2(1500f, 600f));
            Engine.RunFor(3f);
        }

        private static void PanToRightEnd()
        {
            Engine.RunFor(3f);
            for (int i = 0; i < 2; i++) TownTestKit.DragScreen(new Vector2(1700f, 600f), new Vector2(200f, 600f));
            Engine.RunFor(3f);
        }

        [Fact]
        public void AtTheLeftEndTheSausageCooksAndTheStuffingCombinesWithTheWrapper()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                TownStartWorld.PlayFromStart();
                Assert.True(TownStartWorld.InScene(TownScenes.MainArea));
                PanToLeftEnd();
                // The README's points: the grill at 108 648.
                Assert.Equal(108f, TownEditor.ScreenPoint(Camera.main, CorePurposes.GrillPosition).x, 0);

                ItemDraggable sausage = TownTestKit.Item<ItemDraggable>(CorePurposes.SausageId);
                Assert.False(sausage.EffectManager.IsCooking);
                DragWorld(CorePurposes.SausagePosition, CorePurposes.GrillPosition);
                Assert.Contains(sausage, TownTestKit.Find<ActionAreaCook>("Grill").PossessedObjects);
                Assert.True(sausage.EffectManager.IsCooking);

                // Taken off the grill onto the floor, it stops cooking.
                DragWorld(CorePurposes.GrillPosition, CorePurposes.SausagePosition);
                Assert.False(sausage.EffectManager.IsCooking);

                ItemConsumable wrapper = TownTestKit.Item<ItemConsumable>(CorePurposes.FoodId, f => f.FoodType == FoodItemTypes.DumplingWrapper);
                ItemConsumable stuffing = TownTestKit.Item<ItemConsumable>(CorePurposes.FoodId, f => f.FoodType == FoodItemTypes.DumplingStuffing);
                // A wrapper is no food for the wrapper: dropped on it, it is refused (wrapper + wrapper combine to nothing).
                Assert.False(FoodManager.IsFoodCombination(FoodItemTypes.DumplingWrapper, FoodItemTypes.DumplingWrapper));
                DragWorld(CorePurposes.StuffingPosition, CorePurposes.WrapperPosition + new Vector3(0f, 0.3f, 0f));
                Assert.False(stuffing.gameObject.activeSelf);
                Assert.Equal(StreetPurposes.DumplingArt, ((SVGRenderer)wrapper.Get("visual")).vectorGraphics);
            }
        }

        [Fact]
        public void AtTheRightEndTheCupFillsTheDuckFloatsAndTheStairsChangeTheFloor()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                TownStartWorld.PlayFromStart();
                Assert.True(TownStartWorld.InScene(TownScenes.MainArea));
                PanToRightEnd();
                // The README's points: the park lock at 1380 864.
                Assert.Equal(1380f, TownEditor.ScreenPoint(Camera.main, CorePurposes.BenchLockPosition).x, 0);

                // The cup, held under the tap, fills with the tap's water.
                ItemDrinkable cup = TownTestKit.Item<ItemDrinkable>(CorePurposes.CupId);
                Assert.True(cup.IsEmpty);
                DragWorld(CorePurposes.CupPosition, CorePurposes.WaterTapPosition);
                Assert.False(cup.IsEmpty);
                Assert.Equal(CorePurposes.WaterColor, cup.LiquidColor);
                // The tap keeps no item: the cup, let go under it, falls to the floor below.
                Assert.Equal(CorePurposes.WaterTapPosition.x, cup.transform.position.x, 1);
                Assert.True(cup.transform.position.y < 0f, "cup at " + cup.transform.position);

                // The duck, dropped above the pool's surface, stays in the pool at most at the surface.
                ItemDraggable duck = TownTestKit.Item<ItemDraggable>(CorePurposes.DuckId);
                DragWorld(CorePurposes.DuckPosition, CorePurposes.PoolPosition + new Vector3(0.4f, 0.5f, 0f));
                Assert.Contains(duck, TownTestKit.Find<ActionAreaDiving>("Pool").PossessedObjects);
                Assert.True(duck.transform.position.y <= CorePurposes.PoolSurfacePosition.y + 0.3f, "duck at " + duck.transform.position);

                // An item dropped on the stairs: the camera moves up a floor, the item lands on the upper floor.
                CameraController cameraController = Object.FindObjectOfType<CameraController>();
                CameraFloorLevel lower = cameraController.CurrentFloorLevel;
                DragWorld(cup.transform.position, CorePurposes.StairsUpPosition);
                Engine.RunFor(3f);
                Assert.NotEqual(lower, cameraController.CurrentFloorLevel);
                Assert.Equal("FloorLevel1", cameraController.CurrentFloorLevel.name);
                Assert.InRange(Camera.main.transform.position.y, 9f, 11f);
                Assert.Contains(cup, TownTestKit.Find<ActionAreaAttach>("UpperFloorArea").PossessedObjects);
            }
        }

        [Fact]
        public void TheCameraFollowsAnItemHeldAtTheScreenEdge()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                TownStartWorld.PlayFromStart();
                Assert.True(TownStartWorld.InScene(TownScenes.MainArea));
                Engine.RunFor(3f);
                float before = Camera.main.transform.position.x;

                // The ball, held at the screen's right edge for two seconds: the camera moves right.
                Vector2 ball = TownEditor.ScreenPoint(Camera.main, CorePurposes.BallPosition);
                Input.SimulateTouch(ball);
                Engine.RunFor(0.1f);
                for (int i = 1; i <= 4; i++)
                {
                    Input.SimulateMove(Vector2.Lerp(ball, new Vector2(1860f, 324f), i / 4f));
                    Engine.RunFor(0.1f);
                }
                Engine.RunFor(2f);
                Input.SimulateRelease();
                Engine.RunFor(2f);
                Assert.True(Camera.main.transform.position.x > before + 1f, "camera at " + Camera.main.transform.position);
            }
        }
    }
}
