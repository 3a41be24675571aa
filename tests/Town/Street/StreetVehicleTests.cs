// Tests: J25 Street vehicles (a dragged car turns its tyres by the distance it moved and stays where it is put).
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using TownHost;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class StreetVehicleTests
    {
        [Fact]
        public void DraggedCarTurnsItsTyresByTheDistanceMoved()
        {
            using (StreetTestWorld world = new StreetTestWorld("PickUpItem", "DropItem"))
            {
                Transform front = null;
                Transform back = null;
                StreetStreet1CarTire tyres = null;
                ItemCar car = world.MakeItem<ItemCar>("Car", new Vector2(-2f, 0f), (go, item) =>
                {
                    go.GetComponent<BoxCollider2D>().size = new Vector2(2f, 1f);
                    front = go.Child("FrontTyre").transform;
                    back = go.Child("BackTyre").transform;
                    tyres = go.AddComponent<StreetStreet1CarTire>()
                        .Set("tires", new[] { front, back }).Set("itemDraggable", item).Set("tireRadius", -30f);
                });
                // As the scene's initializer does.
                tyres.Initialize();

                Input.SimulateTouch(world.Screen(new Vector2(-2f, 0f)));
                Engine.Frame();
                for (int i = 1; i <= 30; i++)
                {
                    // Moved to three units right, then held there while the car catches up.
                    Input.SimulateMove(world.Screen(new Vector2(-2f + 3f * Mathf.Min(1f, i / 10f) + 0.001f * (i % 2), 0f)));
                    Engine.Frame();
                }
                Input.SimulateRelease();
                Engine.RunFor(1f);

                // Three units to the right at -30 degrees a unit.
                Assert.Equal(1f, car.transform.position.x, 1);
                Assert.Equal(-90f, Mathf.DeltaAngle(0f, front.localEulerAngles.z), 0);
                Assert.Equal(-90f, Mathf.DeltaAngle(0f, back.localEulerAngles.z), 0);
            }
        }
    }
}
