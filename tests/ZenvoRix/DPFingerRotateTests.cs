// Tests: J12 gestures, DPFingerRotate fed by DPGestureRecognizer.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class DPFingerRotateTests
    {
        [Fact]
        public void ATwoPointTurnRotatesClockwise()
        {
            TownTestKit.ResetWorld();
            // All three constructor values are 0 here, unlike the defaults the next test uses.
            DPFingerRotate rotate = new DPFingerRotate(0f, 0f, 0f);
            List<DPFingerRotateResult> results = new List<DPFingerRotateResult>();
            rotate.OnRotate += r => results.Add(r);
            // The gesture gets touches only once it is added to the recognizer; ResetWorld has
            // just forgotten the one the last test filled.
            DPGestureRecognizer.Instance.AddGesture(rotate);

            Input.SimulateTouch(new Vector2(500f, 500f));
            Engine.Frame();
            Input.SimulateMove(new Vector2(700f, 500f));
            // The first move sets the direction: right.
            Engine.Frame();
            // Right, then down: a quarter turn clockwise.
            Input.SimulateMove(new Vector2(700f, 300f));
            Engine.Frame();
            Input.SimulateRelease();
            Engine.Frame();

            DPFingerRotateResult last = results[results.Count - 1];
            // There is only one turn after the first direction, so its delta and the accumulated
            // angle are both 90, and a positive angle goes with RotateDirection.Right.
            Assert.Equal(90f, last.deltaAngle, 2);
            Assert.Equal(90f, last.accumulatedAngle, 2);
            Assert.Equal(RotateDirection.Right, last.rotateDirection);
        }

        [Fact]
        public void WithDefaultThresholdsACircleStartsAndEndsOneRotation()
        {
            TownTestKit.ResetWorld();
            DPFingerRotate rotate = new DPFingerRotate();
            int starts = 0, rotations = 0, ends = 0;
            rotate.OnRotateStart += r => starts++;
            rotate.OnRotate += r => rotations++;
            rotate.OnRotateEnd += r => ends++;
            DPGestureRecognizer.Instance.AddGesture(rotate);

            Input.SimulateTouch(new Vector2(500f, 500f));
            Engine.Frame();
            // Right, down, left, up: a full turn clockwise.
            foreach (Vector2 point in new[] { new Vector2(700f, 500f), new Vector2(700f, 300f), new Vector2(500f, 300f), new Vector2(500f, 500f) })
            {
                Input.SimulateMove(point);
                Engine.Frame();
            }
            Input.SimulateRelease();
            Engine.Frame();

            Assert.Equal(1, starts);
            // Only "at least two" is checked, which leaves the default thresholds room to drop
            // small steps; there must still be exactly one start and one end for the whole touch.
            Assert.True(rotations >= 2);
            Assert.Equal(1, ends);
        }
    }
}
