// Tests: J12 touch input, DPInput touches reaching a DPRaycastReceiver through the camera and Physics2D.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class DPRaycastReceiverTests
    {
        /// <summary>
        /// A 2 by 2 box around the origin (x and y from -1 to 1) that writes the name of each event
        /// it raises into the list, in order.
        /// </summary>
        private static DPRaycastReceiver MakeButton(List<string> events)
        {
            GameObject go = new GameObject("Button");
            go.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            DPRaycastReceiver receiver = go.AddComponent<DPRaycastReceiver>();
            receiver.OnTouch += hit => events.Add("touch");
            receiver.OnTouching += hit => events.Add("touching");
            receiver.OnRelease += hit => events.Add("release");
            receiver.OnTouchAndRelease += hit => events.Add("touchAndRelease");
            return receiver;
        }

        [Fact]
        public void TouchOverTheColliderRaisesTouchTouchingAndTouchAndRelease()
        {
            TownTestKit.ResetWorld();
            Camera cam = TownTestKit.MakeCamera();
            List<string> events = new List<string>();
            DPRaycastReceiver receiver = MakeButton(events);
            // default leaves every field empty, so the checks fail if OnTouch never runs.
            DPRaycastHit touched = default(DPRaycastHit);
            // A second OnTouch handler keeps the hit for the checks below.
            receiver.OnTouch += hit => touched = hit;

            Input.SimulateTouch(TownTestKit.ScreenPoint(cam, 0.2f, 0.3f));
            Engine.Frame();
            // The move to (0.5, 0.3) stays inside the box, so the release also happens over it.
            Input.SimulateMove(TownTestKit.ScreenPoint(cam, 0.5f, 0.3f));
            Engine.Frame();
            Input.SimulateRelease();
            Engine.Frame();

            Assert.Equal(new[] { "touch", "touching", "release", "touchAndRelease" }, events.ToArray());
            Assert.Same(receiver, touched.raycastReceiver);
            Assert.Same(cam, touched.camera);
            // worldPosition is the point that was touched, (0.2, 0.3), and not the centre of the
            // box.
            Assert.Equal(0.2f, touched.worldPosition.x, 3);
            Assert.Equal(0.3f, touched.worldPosition.y, 3);
        }

        [Fact]
        public void TouchBesideTheColliderRaisesNothing()
        {
            TownTestKit.ResetWorld();
            Camera cam = TownTestKit.MakeCamera();
            List<string> events = new List<string>();
            MakeButton(events);

            // x = 3 is outside the box's -1 to 1 range.
            Input.SimulateTouch(TownTestKit.ScreenPoint(cam, 3f, 0f));
            Engine.Frame();
            // The finger then moves onto the box, yet nothing is raised: a touch that begins
            // beside the box does not count when it moves over it later.
            Input.SimulateMove(TownTestKit.ScreenPoint(cam, 0f, 0f));
            Engine.Frame();
            Input.SimulateRelease();
            Engine.Frame();

            Assert.Empty(events);
        }

        [Fact]
        public void ReleaseAwayFromTheColliderIsNoTap()
        {
            TownTestKit.ResetWorld();
            Camera cam = TownTestKit.MakeCamera();
            List<string> events = new List<string>();
            MakeButton(events);

            Input.SimulateTouch(TownTestKit.ScreenPoint(cam, 0f, 0f));
            Engine.Frame();
            // The finger starts over the box and leaves it at x = 4.
            Input.SimulateMove(TownTestKit.ScreenPoint(cam, 4f, 0f));
            Engine.Frame();
            Input.SimulateRelease();
            Engine.Frame();

            // The release is still raised for the touch that began on the box, but touchAndRelease
            // is not, because the finger was lifted away from it.
            Assert.Equal(new[] { "touch", "touching", "release" }, events.ToArray());
        }
    }
}
