// Tests: the Park's car with a seat: the README's input lines seat the Park's animal in the car
// (the car can be dragged only while someone rides it; its tyres turn while dragged), and a second animal
// seated pushes the rider off along the arched path (StreetUtils.Get3PointPathFrom2Point) to the ground left
// of the car; a child sits at the seat's child point.
using System.Collections.Generic;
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
    public class StreetParkCarSeatTests
    {
        private const string ParkCarDriveLines = "touch 1041 831.6\nwait 0.05\nmove 1014 831.6\nwait 0.05\nmove 987 831.6\nwait 0.05\nmove 960 831.6\nwait 0.05\nmove 933 831.6\nwait 0.05\nrelease\nwait 1";

        [Fact]
        public void AnimalSeatedFromTheHostsLinesDrivesTheCarAndASecondAnimalPushesItOff()
        {
            using (TownStartWorld town = new TownStartWorld())
            {
                // The rider is pushed off to a random point of the landing edge; a fixed seed makes each run the same.
                UnityEngine.Random.InitState(3);
                TownTestKit.Enter(Games.Street, StreetScenes.Park);
                Animal zenle = TownTestKit.Animal(AnimalType.Cat);
                ItemCar car = GameObject.Find("SeatedCar").GetComponent<ItemCar>();
                StreetStreet1CarAttachArea seat = car.GetComponentInChildren<StreetStreet1CarAttachArea>();
                BoxCollider2D body = car.GetComponent<BoxCollider2D>();
                Transform tyre = car.transform.Find("FrontTyre");

                // Nobody rides: the car cannot be touched.
                Assert.False(body.enabled);

                TownTestKit.Lines(TownTestKit.ParkCarSeatLines);
                Assert.Contains(zenle, seat.PossessedObjects);
                Assert.True(body.enabled);

                // Dragged with its rider, the car moves left and its tyres turn.
                float x = car.transform.position.x;
                float angle = tyre.eulerAngles.z;
                TownTestKit.Lines(ParkCarDriveLines);
                Assert.True(car.transform.position.x < x - 0.5f);
                Assert.NotEqual(angle, tyre.eulerAngles.z);
                Assert.Contains(zenle, seat.PossessedObjects);

                // A second animal seated (the kitten, a child): the rider is moved off the car to the ground line, the new one rides.
                Animal calf = TownTestKit.Animal(AnimalType.ChildCat);
                Assert.True(seat.ForceTriggerAction(calf));
                Engine.RunFor(0.2f);
                // While it moves off (half a second) it is still held, off the car, and cannot be seated again.
                Assert.Contains(calf, seat.PossessedObjects);
                Assert.Null(zenle.transform.parent);
                Assert.False(seat.CanItemTriggerArea(zenle));
                Engine.RunFor(1.5f);
                Assert.DoesNotContain(zenle, seat.PossessedObjects);
                // Moved to the ground line left of the car, it then lands on the floor below it.
                Vector3 ground = car.transform.Find("PushOffGround").position;
                Assert.True(zenle.transform.position.x < car.transform.position.x - 1f);
                Assert.True(Mathf.Abs(zenle.transform.position.x - ground.x) < 1f);
                Assert.Equal("FloorArea", zenle.transform.parent.name);
                Assert.Contains(calf, seat.PossessedObjects);
                Assert.Equal(seat.transform.Find("ChildPoint").position.y, calf.transform.position.y, 2);
                Assert.True(body.enabled);
            }
        }
    }
}
