// Tests: J12 dragging, a DPDrag2D object moved on a DPPlane under the finger.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, so these tests never share the
    /// engine's static state with another test running at the same moment.
    /// </summary>
    [Collection("Engine")]
    public class DPDrag2DTests
    {
        [Fact]
        public void DragMovesTheObjectOnThePlaneAndRaisesItsEvents()
        {
            // Empties the engine and forgets the statics, so no object or singleton from an
            // earlier test is still there to be touched.
            TownTestKit.ResetWorld();
            Camera cam = TownTestKit.MakeCamera();

            GameObject planeObject = new GameObject("DragPlane");
            DPPlane plane = planeObject.AddComponent<DPPlane>();
            // A 6 by 4 plane: its right edge is at x = 3, as the last check shows, and y = 1 stays
            // inside it.
            plane.width = 6f;
            plane.height = 4f;

            GameObject item = new GameObject("Item");
            // A 1 by 1 box around the origin, so the touch at (0.25, 0) lands on it.
            item.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            item.AddComponent<DPRaycastReceiver>();
            DPDrag2D drag = item.AddComponent<DPDrag2D>();
            // The drag is bounded by this plane.
            drag.DragAreaController.fallbackPlane = plane;
            List<string> events = new List<string>();
            drag.OnDragStart += d => events.Add("start");
            drag.OnDragging += d => events.Add("dragging");
            drag.OnDragEnd += d => events.Add("end");

            // Held a little right of the centre: the offset is kept while dragging.
            Input.SimulateTouch(TownTestKit.ScreenPoint(cam, 0.25f, 0f));
            Engine.Frame();
            // One frame after the touch lands, the drag is already under way.
            Assert.Equal(DPDrag.DragState.Dragging, drag.State);

            Input.SimulateMove(TownTestKit.ScreenPoint(cam, 2.25f, 1f));
            Engine.Frame();
            // The finger is at 2.25 and the kept offset is 0.25, so x = 2.25 - 0.25 = 2; the touch
            // was at y = 0, so y follows the finger to 1.
            Assert.Equal(2f, item.transform.position.x, 3);
            Assert.Equal(1f, item.transform.position.y, 3);

            // Beyond the plane's right edge (x = 3) the object stops at the edge.
            Input.SimulateMove(TownTestKit.ScreenPoint(cam, 10f, 1f));
            Engine.Frame();
            // 10 - 0.25 = 9.75 would be off the plane, so x is held at 3.
            Assert.Equal(3f, item.transform.position.x, 3);
            Assert.Equal(1f, item.transform.position.y, 3);

            Input.SimulateRelease();
            Engine.Frame();
            Assert.Equal(DPDrag.DragState.Idle, drag.State);
            Assert.Equal("start", events[0]);
            Assert.Contains("dragging", events);
            Assert.Equal("end", events[events.Count - 1]);
        }
    }
}
