// Tests: the mountain's ski run, driven by the host's input lines: a ski with an animal seated, dropped
// on the run's start, runs (its clip and sound, the ski out of play meanwhile) and ends in the run's bottom slot with
// its rider; the circle ski put on the rack hangs at the rack's own point for circle skis and takes no rider there.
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
    public class SkiRunTests
    {
        private const string SeatOnSki = "touch 722 432\nwait 0.1\nmove 850 486\nwait 0.1\nmove 1014 486\nwait 0.3\nrelease\nwait 1";
        private const string SkiToTheStart = "touch 1014 291.6\nwait 0.1\nmove 900 400\nwait 0.1\nmove 808.8 475.2\nwait 0.3\nrelease\nwait 0.5";

        [Fact]
        public void SeatedSkiDroppedOnTheStartRunsToTheBottom()
        {
            TownTestKit.InArea(Games.Holiday, HolidayScenes.Mountain, town =>
            {
                Animal zenle = TownTestKit.Animal(AnimalType.ZenleTix);
                ItemHolidayMountainRectangleSki ski = Object.FindObjectOfType<ItemHolidayMountainRectangleSki>(true);
                HolidayMountainSkiReadyArea start = Object.FindObjectOfType<HolidayMountainSkiReadyArea>(true);

                TownTestKit.Lines(SeatOnSki);
                Assert.True(ski.IsAnimalInside);
                Assert.False(town.World.Logged(HolidayAreas.SkiRunSound));

                // Running: the ski is out of play, its clip plays and the run sounds.
                TownTestKit.Lines(SkiToTheStart);
                Assert.True(town.World.Logged(HolidayAreas.SkiRunSound));
                Assert.Equal(ObjectState.InActive, ski.CurrentState);
                Assert.True(ski.GetComponent<Animation>().isPlaying);

                // At the bottom, back in play, with its rider.
                TownTestKit.Wait(HolidayAreas.SkiRunTime);
                Assert.Equal(ObjectState.Active, ski.CurrentState);
                Assert.Null(ski.GetComponent<Animation>());
                Assert.Equal(HolidayAreas.SkiRunBottomPosition.x, ski.transform.position.x, 2);
                Assert.Equal(HolidayAreas.SkiRunBottomPosition.y, ski.transform.position.y, 2);
                Assert.Same(ski, zenle.transform.parent.GetComponentInParent<ItemHolidayMountainRectangleSki>());
                Assert.DoesNotContain(start.PossessedObjects, o => o == ski);
            });
        }

        [Fact]
        public void CircleSkiHangsOnTheRackAtItsOwnPointAndTakesNoRider()
        {
            TownTestKit.InArea(Games.Holiday, HolidayScenes.Mountain, town =>
            {
                Animal zenle = TownTestKit.Animal(AnimalType.ZenleTix);
                ItemHolidayMountainCircleSki ski = Object.FindObjectOfType<ItemHolidayMountainCircleSki>(true);
                CircleSkiSlotArea rack = Object.FindObjectOfType<CircleSkiSlotArea>(true);

                TownTestKit.Lines("touch 798 194.4\nwait 0.1\nmove 950 350\nwait 0.1\nmove 1089.6 486\nwait 0.3\nrelease\nwait 1");
                Assert.Contains(ski, rack.PossessedObjects);
                Assert.Equal(HolidayAreas.SkiRackPosition.x + 0.3f, ski.transform.position.x, 2);

                // An animal dropped on the racked ski's seat is not seated.
                TownTestKit.Lines("touch 722 432\nwait 0.1\nmove 900 600\nwait 0.1\nmove 1122 680.4\nwait 0.3\nrelease\nwait 1");
                Assert.False(ski.IsAnimalInside);
                Assert.Null(zenle.transform.parent == null ? null : zenle.transform.parent.GetComponentInParent<ItemHolidayMountainCircleSki>());
            });
        }
    }
}
