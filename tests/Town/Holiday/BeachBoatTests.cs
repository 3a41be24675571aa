// Tests: the beach's boat: the host's input lines show the boat can't be dragged while empty, seat the
// beach's animal in it (the boat dips), and then drag the boat with its rider.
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
    public class BeachBoatTests
    {
        private const string DragBoat = "touch 1176 561.6\nwait 0.1\nmove 1100 561.6\nwait 0.1\nmove 1068 561.6\nwait 0.5\nrelease\nwait 1";
        private const string SeatInBoat = "touch 690 453.6\nwait 0.1\nmove 900 650\nwait 0.1\nmove 1176 691.2\nwait 0.3\nrelease\nwait 1";

        [Fact]
        public void BoatIsDraggedOnlyOnceAnAnimalIsSeated()
        {
            TownTestKit.InArea(Games.Holiday, HolidayScenes.Beach, town =>
            {
                Animal sailor = TownTestKit.Animal(AnimalType.Human01);
                BeachOnSeaItem boat = Object.FindObjectOfType<BeachOnSeaItem>(true);
                float x = boat.transform.position.x;

                // Empty, the boat can't be touched (a drag there would pan the camera instead).
                Assert.False(boat.GetComponent<BoxCollider2D>().enabled);

                TownTestKit.Lines(SeatInBoat);
                Assert.Same(boat, sailor.transform.parent.GetComponentInParent<BeachOnSeaItem>());
                Assert.True(town.World.Logged(HolidayAreas.BoatSound));
                Assert.True(boat.GetComponent<BoxCollider2D>().enabled);

                TownTestKit.Lines(DragBoat);
                Assert.True(boat.transform.position.x < x - 0.5f);
                Assert.Same(boat, sailor.transform.parent.GetComponentInParent<BeachOnSeaItem>());
            });
        }
    }
}
