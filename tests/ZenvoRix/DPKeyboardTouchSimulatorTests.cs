// Tests: J12 keyboard touch simulator; outside the editor it removes itself.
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
            TownTestKit.ResetWorld();
            TownTestKit.MakeCamera();
            GameObject go = new GameObject("Simulator");
            go.AddComponent<DPKeyboardTouchSimulator>();
            // Two frames give the component's removal of itself time to take effect before the
            // checks.
            Engine.Frame();
            Engine.Frame();

            // The check uses == rather than Assert.Null because Unity's == treats a destroyed
            // object as null.
            Assert.True(go.GetComponent<DPKeyboardTouchSimulator>() == null);
            Assert.True(DPKeyboardTouchSimulator.instance == null);

            Input.SimulateKey(KeyCode.RightAlt, true);
            Engine.Frame();
            Assert.Equal(0, DPInput.TouchCount);
            // The key is released again so that the next test does not begin with it held down.
            Input.SimulateKey(KeyCode.RightAlt, false);
        }
    }
}
