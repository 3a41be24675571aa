// Tests: J12 keyboard touch simulator; outside the editor it removes itself, and its fake touches reach receivers.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZenvoRix;

namespace TownTests
{
    [Collection("Engine")]
    public class DPKeyboardTouchSimulatorTests
    {
        [Fact]
        public void OutsideTheEditorItRemovesItselfAndSimulatesNothing()
        {
            TouchTestScene.Reset();
            TouchTestScene.MakeCamera();
            GameObject go = new GameObject("Simulator");
            go.AddComponent<DPKeyboardTouchSimulator>();
            Engine.Frame();
            Engine.Frame();

            Assert.True(go.GetComponent<DPKeyboardTouchSimulator>() == null);
            Assert.True(DPKeyboardTouchSimulator.instance == null);

            Input.SimulateKey(KeyCode.RightAlt, true);
            Engine.Frame();
            Assert.Equal(0, DPInput.TouchCount);
            Input.SimulateKey(KeyCode.RightAlt, false);
        }

        [Fact]
        public void AFakeTouchLikeTheSimulatorsReachesAReceiver()
        {
            TouchTestScene.Reset();
            Camera cam = TouchTestScene.MakeCamera();
            GameObject button = new GameObject("Button");
            button.AddComponent<CircleCollider2D>().radius = 1f;
            DPRaycastReceiver receiver = button.AddComponent<DPRaycastReceiver>();
            List<string> events = new List<string>();
            receiver.OnTouch += hit => events.Add("touch");
            receiver.OnTouchAndRelease += hit => events.Add("touchAndRelease");

            // The simulator's first finger: id -2, a fake touch handed to DPInput phase by phase.
            DPTouch touch = new DPTouch(-2, TouchPhase.Began, TouchTestScene.ScreenPoint(cam, 0.5f, 0f), Vector2.zero, Time.deltaTime, false, true);
            DPInput.Instance.HandleFakeTouch(touch);
            Assert.Equal(1, DPInput.TouchCount);
            touch.touchPhase = TouchPhase.Ended;
            DPInput.Instance.HandleFakeTouch(touch);

            Assert.Equal(new[] { "touch", "touchAndRelease" }, events.ToArray());
            Assert.Equal(0, DPInput.TouchCount);
        }
    }
}
