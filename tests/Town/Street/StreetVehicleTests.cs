// Tests: J25 Street vehicles (a dragged car turns its tyres by the distance it moved and stays where it is put).
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using TownHost;
using TownHost.Town;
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
                ItemCar car = world.MakeItem<ItemCar>("Car", new Vector2(-2f, 0f), StreetPurposes.SetUpCar);
                Transform front = car.transform.Find("FrontTyre");
                Transform back = car.transform.Find("BackTyre");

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
