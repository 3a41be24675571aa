// Tests: the fruit add-on put on an ice-cream ball sticks on its add-on slot, the slot turned toward it (within
// half its angle limit each way), and the slot's angle is kept in the ball's save data.
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class IcecreamAddOnTests
    {
        [Fact]
        public void AFruitSticksOnTheBallsSlotTurnedTowardItAndTheAngleIsSaved()
        {
            PetsKit kit = new PetsKit();
            CafeIcecreamBall ball = null;
            CafeIcecreamAddOnFruit fruit = null;
            Engine.Build(() =>
            {
                ball = PetsAreas.IcecreamBall("Ball", null, PetsAreas.Syrups());
                fruit = PetsAreas.Fruit(null, new Vector3(-4f, 0f, 0f));
            });
            ball.Initialize();
            fruit.Initialize();
            ActionAreaAttach slot = ball.GetSaveableAreas()[0];
            Transform slotParent = (Transform)ball.Get("slotRotateParent");

            // Dropped on the slot a little right of the ball's top: it sticks, the slot leans toward it.
            kit.Drag(new Vector3(-4f, 0f, 0f), new Vector3(0.3f, 0.8f, 0f));
            Assert.Contains(fruit, slot.PossessedObjects);
            float angle = Mathf.DeltaAngle(0f, slotParent.localEulerAngles.z);
            Assert.True(angle < -1f && angle >= -45.01f, "slot angle " + angle);

            CafeIcecreamBallSaveData saved = (CafeIcecreamBallSaveData)TownTestKit.RoundTrip(ball.GetSaveData());
            Assert.Equal(angle, Mathf.DeltaAngle(0f, saved.SlotAngle), 2);
            slotParent.localEulerAngles = Vector3.zero;
            ball.ApplySaveData(saved);
            Assert.Equal(angle, Mathf.DeltaAngle(0f, slotParent.localEulerAngles.z), 2);
        }
    }
}
