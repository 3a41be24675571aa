// Tests: J28 fairytale ride cuckoo clock, a tap on the bird sends it out of its door and it goes back after one run.
using DRATEREX.Town.Core;
using DRATEREX.Town.Pets;
using TownHost.Town;
using UnityEngine;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class FairytaleRideClockTests
    {
        [Fact]
        public void TappingTheBirdSendsItOutAndBackAfterOneRunOfItsAnimation()
        {
            PetsKit kit = new PetsKit("General_Clock_Cuckoo");
            PetsAreas.CuckooClockParts parts = PetsAreas.CuckooClock(null, new Vector3(1f, 0f, 0f));
            TownTestKit.Wait(0.2f);
            Assert.False(kit.Playing("General_Clock_Cuckoo"));

            kit.Tap(1f, 1f);
            Assert.True(parts.BirdOpen.SvgRender.enabled);
            Assert.False(parts.BirdClose.SvgRender.enabled);
            Assert.True(kit.Playing("General_Clock_Cuckoo"));

            TownTestKit.Wait(parts.BirdOpen.Duration + 0.3f);
            Assert.False(parts.BirdOpen.SvgRender.enabled);
            Assert.True(parts.BirdClose.SvgRender.enabled);

            kit.Tap(1f, 1f);
            Assert.True(parts.BirdOpen.SvgRender.enabled);
            Assert.False(parts.BirdClose.SvgRender.enabled);
        }
    }
}
