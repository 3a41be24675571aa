// Tests: the mountain's ski and snowmobile: the host's input lines seat the mountain's animal on the
// ski (the ski turns huge and unwrappable, its seat takes no other animal), and on the snowmobile, which then
// drives with its engine loop while dragged and idles after.
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    /// <summary>
    /// Run one at a time with the other "Engine" tests.
    /// </summary>
    [Collection("Engine")]
    public class SkiSeatTests
    {
        /// <summary>
        /// Each input line touches, moves or releases at a screen point, or waits a number of
        /// seconds; every drag here ends with a one second wait before the checks run.
        /// </summary>
        private const string SeatOnSki = "touch 722 432\nwait 0.1\nmove 850 486\nwait 0.1\nmove 1014 486\nwait 0.3\nrelease\nwait 1";
        private const string SeatOnSnowmobile = "touch 1014 540\nwait 0.1\nmove 1200 486\nwait 0.1\nmove 1338 486\nwait 0.3\nrelease\nwait 1";
        private const string DriveSnowmobile = "touch 1338 302\nwait 0.1\nmove 1300 302\nwait 0.1\nmove 1250 302\nwait 0.5\nrelease\nwait 1";

        [Fact]
        public void AnimalSeatedOnTheSkiThenRidesTheSnowmobile()
        {
            TownTestKit.InArea(Games.Holiday, HolidayScenes.Mountain, town =>
            {
                Animal zenle = TownTestKit.Animal(AnimalType.ZenleTix);
                ItemHolidayMountainRectangleSki ski = Object.FindObjectOfType<ItemHolidayMountainRectangleSki>(true);
                ItemHolidayMountainSnowmobile snowmobile = Object.FindObjectOfType<ItemHolidayMountainSnowmobile>(true);
                Assert.False(ski.IsAnimalInside);

                TownTestKit.Lines(SeatOnSki);
                Assert.True(ski.IsAnimalInside);
                Assert.Same(ski, zenle.transform.parent.GetComponentInParent<ItemHolidayMountainRectangleSki>());
                // Seated, the ski reports the huge size and its effect manager refuses wrapping.
                Assert.Equal(ItemDraggableSize.ItemHuge, ski.Size);
                Assert.False(ski.EffectManager.CanWrap);

                // Moving the animal to the snowmobile undoes both: the ski is empty and can be
                // wrapped again.
                TownTestKit.Lines(SeatOnSnowmobile);
                Assert.False(ski.IsAnimalInside);
                Assert.True(ski.EffectManager.CanWrap);
                Assert.True(snowmobile.IsAnimalInside);
                Assert.Same(snowmobile, zenle.transform.parent.GetComponentInParent<ItemHolidayMountainSnowmobile>());

                // The drive drags from screen x 1338 to 1250, leftwards, so the snowmobile's world
                // x must fall by more than 0.5 with the animal still seated.
                float x = snowmobile.transform.position.x;
                TownTestKit.Lines(DriveSnowmobile);
                Assert.True(snowmobile.transform.position.x < x - 0.5f);
                Assert.Same(snowmobile, zenle.transform.parent.GetComponentInParent<ItemHolidayMountainSnowmobile>());
                // The engine loop is logged while dragged and the idle sound after release.
                Assert.True(town.World.Logged("Mountains_Snowmobile_Drive"));
                Assert.True(town.World.Logged("Mountains_Snowmobile_Idle"));
            });
        }
    }
}
