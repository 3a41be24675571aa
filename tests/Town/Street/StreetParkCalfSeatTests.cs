// Tests: the Park's second animal (a calf, a child) carried onto the car seat by the README's input lines pushes
// the seated rider off to the floor and sits at the seat's child point (an adult sits lower, at the adult point).
using DRATEREX.Town.Core;
using DRATEREX.Town.Street;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class StreetParkCalfSeatTests
    {
        // After ParkCarSeatLines: the calf (touched low on its body) carried left onto the seat, pushing the rider off.
        private const string ParkCalfSeatLines = "touch 1338 939.6\nwait 0.05\nmove 1243.5 936.9\nwait 0.05\nmove 1149 934.2\nwait 0.05\nmove 1054.5 931.5\nwait 0.05\nmove 960 928.8\nwait 0.05\nrelease\nwait 2";

        [Fact]
        public void CalfCarriedOntoTheSeatPushesTheRiderOffAndSitsAtTheChildPoint()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                UnityEngine.Random.InitState(3);
                TownTestKit.Enter(Games.Street, StreetScenes.Park);
                Animal zenle = TownTestKit.Animal(AnimalType.Cat);
                Animal calf = TownTestKit.Animal(AnimalType.ChildCat);
                StreetStreet1CarAttachArea seat = GameObject.Find("SeatedCar").GetComponentInChildren<StreetStreet1CarAttachArea>();

                TownTestKit.Lines(TownTestKit.ParkCarSeatLines);
                Assert.Contains(zenle, seat.PossessedObjects);
                float adultY = zenle.transform.position.y;

                TownTestKit.Lines(ParkCalfSeatLines);
                Assert.Contains(calf, seat.PossessedObjects);
                Assert.DoesNotContain(zenle, seat.PossessedObjects);
                Assert.Equal("FloorArea", zenle.transform.parent.name);
                Assert.True(zenle.transform.position.x < -1f);
                Assert.Equal(seat.transform.Find("ChildPoint").position.y, calf.transform.position.y, 2);
                Assert.True(calf.transform.position.y > adultY + 0.1f);
            }
        }
    }
}
