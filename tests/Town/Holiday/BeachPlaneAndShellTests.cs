// Tests: the beach's sightseeing plane: an animal seated in it through the host's input lines flies it
// up (half size) and it can then be dragged about; the conch dropped in the sea water turns its sea layer see-through;
// a tap on the sand bucket's mouth scoops it full (it tilts to pour and shows its sand).
using DRATEREX.Town.Core;
using DRATEREX.Town.Holiday;
using SVGImporter;
using TownHost;
using TownHost.Town;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    /// <summary>
    /// Same xUnit collection as the other Engine tests, so these run one after another with them.
    /// </summary>
    [Collection("Engine")]
    public class BeachPlaneAndShellTests
    {
        /// <summary>
        /// Each line of these strings is one input step, run in order by TownTestKit.Lines: touch,
        /// move and release take screen coordinates, and wait lets time pass. SeatInPlane ends with
        /// a wait of 2, longer than the others, before the plane's height and scale are checked.
        /// </summary>
        private const string SeatInPlane = "touch 690 453.6\nwait 0.1\nmove 600 600\nwait 0.1\nmove 495.6 615.6\nwait 0.3\nrelease\nwait 2";
        private const string ToTheSea = "touch 1424.4 86.4\nwait 0.1\nmove 1424 300\nwait 0.1\nmove 1424.4 604.8\nwait 0.3\nrelease\nwait 1";
        private const string DragPlane = "touch 582 720.4\nwait 0.1\nmove 680 720.4\nwait 0.1\nmove 780 720.4\nwait 0.5\nrelease\nwait 1";

        [Fact]
        public void SeatedAnimalFliesThePlaneWhichIsThenDragged()
        {
            TownTestKit.InArea(Games.Holiday, HolidayScenes.Beach, town =>
            {
                Animal sailor = TownTestKit.Animal(AnimalType.Human01);
                BeachFlyPlane plane = Object.FindObjectOfType<BeachFlyPlane>(true);
                // The collider sits on the private thePlane child, not on the BeachFlyPlane
                // object, so that child is read by reflection.
                Transform body = (Transform)plane.Get("thePlane");
                Assert.False(body.GetComponent<BoxCollider2D>().enabled);

                TownTestKit.Lines(SeatInPlane);
                Assert.Same(plane, sailor.GetComponentInParent<BeachFlyPlane>());
                // The flying height may be up to 0.6 units either side of PlaneFlyPosition.y.
                Assert.InRange(body.position.y, HolidayAreas.PlaneFlyPosition.y - 0.6f, HolidayAreas.PlaneFlyPosition.y + 0.6f);
                Assert.Equal(0.5f, body.localScale.x, 2);
                Assert.True(body.GetComponent<BoxCollider2D>().enabled);

                TownTestKit.Lines(DragPlane);
                // DragPlane slides from screen x 582 to 780, and the plane must end more than 1.5
                // units right of its flying x.
                Assert.True(body.position.x > HolidayAreas.PlaneFlyPosition.x + 1.5f);
                Assert.Same(plane, sailor.GetComponentInParent<BeachFlyPlane>());
            });
        }

        [Fact]
        public void TapOnTheBucketsMouthScoopsItFull()
        {
            TownTestKit.InArea(Games.Holiday, HolidayScenes.Beach, town =>
            {
                // Passing true lets FindObjectOfType also return an inactive bucket.
                BeachSandBucketItem bucket = Object.FindObjectOfType<BeachSandBucketItem>(true);
                SVGRenderer sand = (SVGRenderer)bucket.Get("sandSVG");
                Transform model = (Transform)bucket.Get("model");
                Assert.False(bucket.IsFull);
                Assert.False(sand.enabled);

                TownTestKit.Lines("touch 474 118.8\nwait 0.1\nrelease\nwait 0.1");
                Assert.True(bucket.IsFull);
                Assert.True(sand.enabled);
                Assert.True(town.World.Logged(HolidayAreas.BucketScoopSound));
                // The model is tilted straight after the scoop, and it must be level again half a
                // second later.
                Assert.NotEqual(0f, model.localEulerAngles.z);
                TownTestKit.Wait(0.5f);
                Assert.Equal(0f, model.localEulerAngles.z);

                // Its lower part drags it.
                TownTestKit.Lines("touch 474 64.8\nwait 0.1\nmove 474 100\nwait 0.1\nmove 474 140\nwait 0.3\nrelease\nwait 1");
                // Touched lower, at screen y 64.8, and moved up to 140, the bucket is dragged and
                // must end between -3.7 and -3.3 in world y, still full.
                Assert.InRange(bucket.transform.position.y, -3.7f, -3.3f);
                Assert.True(bucket.IsFull);
            });
        }

        [Fact]
        public void ConchDroppedInTheSeaWaterTurnsItsSeaLayerSeeThrough()
        {
            TownTestKit.InArea(Games.Holiday, HolidayScenes.Beach, town =>
            {
                BeachConchItem conch = Object.FindObjectOfType<BeachConchItem>(true);
                SVGRenderer sea = (SVGRenderer)conch.Get("seaSVG");
                Assert.Equal(1f, sea.color.a);

                TownTestKit.Lines(ToTheSea);
                // The sea layer's alpha drops from 1 to 0.4, compared to three decimal places, and
                // the conch must end within half a unit of the sea water's height.
                Assert.Equal(0.4f, sea.color.a, 3);
                Assert.InRange(conch.transform.position.y, HolidayAreas.SeaWaterPosition.y - 0.5f, HolidayAreas.SeaWaterPosition.y + 0.5f);
            });
        }
    }
}
