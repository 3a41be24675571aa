// Tests: J13 Signal, add-once and remove rules.
using System.Collections.Generic;
using DRATEREX.Signal;
using Xunit;

namespace TownTests
{
    [Collection("Engine")]
    public class SignalTests
    {
        [Fact]
        public void ListenersAreKeptOnceAndOnceListenersRunOnce()
        {
            // The full name is used because this file does not import UnityEngine.
            UnityEngine.Engine.Reset();
            Signal<int> signal = new Signal<int>();
            List<string> calls = new List<string>();
            System.Action<int> listener = v => calls.Add("listener " + v);
            System.Action<int> once = v => calls.Add("once " + v);

            signal.AddListener(listener);
            // The same listener is added twice but kept only once, so dispatching 1 adds "listener
            // 1" a single time.
            signal.AddListener(listener);
            signal.AddOnce(once);
            signal.Dispatch(1);
            signal.Dispatch(2);
            // After this, dispatching 3 reaches no one: the once listener is already gone.
            signal.RemoveListener(listener);
            signal.Dispatch(3);

            // Listeners run in the order they were added: the ordinary listener first, then the
            // once listener.
            Assert.Equal(new[] { "listener 1", "once 1", "listener 2" }, calls.ToArray());
        }

        [Fact]
        public void RemovedOnceListenerDoesNotRun()
        {
            UnityEngine.Engine.Reset();
            Signal signal = new Signal();
            int count = 0;
            System.Action once = () => count++;
            signal.AddOnce(once);
            // Removed before any dispatch, the once listener never runs.
            signal.RemoveOnce(once);
            signal.Dispatch();
            Assert.Equal(0, count);
        }
    }
}
