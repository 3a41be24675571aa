/*
 * Runs delayed callbacks as coroutines wrapped in DPBaseTask and returns an integer ID. Stop uses
 * that ID to cancel the task. Entries leave the dictionary only through Stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRATEREX.Base;
using JetBrains.Annotations;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    [UsedImplicitly]
    public class Scheduler : IScheduler
    {
        private int _counter = int.MinValue;
        private readonly Dictionary<int, DPBaseTask> _tasks = new Dictionary<int, DPBaseTask>();

        public int WaitSeconds(float seconds, Action onTimeOver)
        {
            // The first ID is int.MinValue + 1; when the counter reaches int.MaxValue it is set
            // back to int.MinValue before use, so int.MaxValue is never returned.
            _counter++;
            if (_counter == int.MaxValue)
            {
                _counter = int.MinValue;
            }
            _tasks.Add(_counter, new DPBaseTask(Wait(seconds, onTimeOver)));
            return _counter;
        }

        private static IEnumerator Wait(float seconds, Action onTimeOver)
        {
            yield return new WaitForSeconds(seconds);
            onTimeOver();
        }

        public void Stop(int id)
        {
            // Unknown IDs, and IDs that were already stopped, are ignored.
            if (_tasks.ContainsKey(id))
            {
                _tasks[id].Stop();
                _tasks.Remove(id);
            }
        }
    }
}
