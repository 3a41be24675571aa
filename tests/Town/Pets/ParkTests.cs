// Tests: J28 park, the fan tapped on spins up over a second and tapped off spins down to a stop.
using DRATEREX.Town.Pets;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class ParkTests
    {
        [Fact]
        public void TappingTheFanSpinsItUpAndTappingAgainStopsIt()
        {
            PetsKit kit = new PetsKit();
            PetsAreas.FanParts parts = PetsAreas.Fan(null, new Vector3(0f, 0f, 0f));
            ParkFan fan = parts.Item;
            Transform blades = parts.Blades;
            fan.Initialize();

            kit.Tap(0f, 0f);
            TownTestKit.Wait(1.2f);
            // The 1.2 s wait covers the one-second spin-up, so the private currentSpeed field has
            // reached 1080; it is checked to one decimal.
            Assert.Equal(1080f, (float)fan.Get("currentSpeed"), 1);
            float before = blades.eulerAngles.z;
            // A single frame changes the blade angle, which shows the speed is applied to the
            // blades on every frame.
            Engine.Frame();
            Assert.NotEqual(before, blades.eulerAngles.z);

            kit.Tap(0f, 0f);
            TownTestKit.Wait(1.2f);
            Assert.Equal(0f, (float)fan.Get("currentSpeed"));
            float stopped = blades.eulerAngles.z;
            // The angle is unchanged 0.3 s after the stop, so the blades are at rest and not just
            // slow.
            TownTestKit.Wait(0.3f);
            Assert.Equal(stopped, blades.eulerAngles.z);
        }
    }
}
