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
            DPFingerRotate rotate = new DPFingerRotate(0f, 0f, 0f);
            List<DPFingerRotateResult> results = new List<DPFingerRotateResult>();
            rotate.OnRotate += r => results.Add(r);
            DPGestureRecognizer.Instance.AddGesture(rotate);

            Input.SimulateTouch(new Vector2(500f, 500f));
            Engine.Frame();
            Input.SimulateMove(new Vector2(700f, 500f));
            Engine.Frame();
            // Right, then down: a quarter turn clockwise.
            Input.SimulateMove(new Vector2(700f, 300f));
            Engine.Frame();
            Input.SimulateRelease();
            Engine.Frame();

            DPFingerRotateResult last = results[results.Count - 1];
            Assert.Equal(90f, last.deltaAngle, 2);
            Assert.Equal(90f, last.accumulatedAngle, 2);
            Assert.Equal(RotateDirection.Right, last.rotateDirection);
        }
    }
}
