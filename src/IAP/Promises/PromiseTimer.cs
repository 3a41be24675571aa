using System;
using System.Collections.Generic;

namespace DRATEREX.IAP.Promises
{
    /// <summary>
    /// Simple promise based timer implementation.
    /// </summary>
    public class PromiseTimer : IPromiseTimer
    {
        /// <summary>
        /// Running clock, advanced only by Update; each wait measures its elapsed time against this
        /// value, not against real time.
        /// </summary>
        private float curTime;
        readonly List<PredicateWait> waiting = new List<PredicateWait>();

        /// <summary>
        /// Returns a promise that resolves after the provided amount of time ellapsed.
        /// </summary>
        public IPromise WaitFor(float seconds)
        {
            // With Update(0.5) each frame, WaitFor(2) resolves on the fourth Update, when elapsed
            // reaches exactly 2.0.
            return WaitUntil(t => t.elapsedTime >= seconds);
        }

        /// <summary>
        /// Returns a promise that resolves when the provided predicate is false.
        /// </summary>
        public IPromise WaitWhile(Func<TimeData, bool> predicate)
        {
            // Resolves the first time the predicate returns false.
            return WaitUntil((t) => predicate(t) == false);
        }

        /// <summary>
        /// Returns a promise that resolves when the provided predicate is true.
        /// </summary>
        public IPromise WaitUntil(Func<TimeData, bool> predicate)
        {
            var promise = new Promise();

            // timeStarted is the clock at registration, so a wait added mid-game still starts
            // counting from zero.
            var waitData = new PredicateWait()
            {
                timeStarted = curTime,
                pendingPromise = promise,
                timeData = new TimeData(),
                predicate = predicate,
            };

            waiting.Add(waitData);

            return promise;
        }

        /// <summary>
        /// Advances the timer by the provided delta time in seconds, running callbacks and resolving promises as necessary.
        /// </summary>
        public void Update(float deltaTime)
        {
            curTime += deltaTime;

            // The index advances only when an entry stays, because RemoveAt shifts the next entry
            // into slot i. A wait added during this pass is checked in the same pass with zero
            // elapsed time.
            for (var i = 0; i < waiting.Count; )
            {
                var waitData = waiting[i];

                float elapsedTime = curTime - waitData.timeStarted;
                // Time since this wait was last checked; on the first check it equals the elapsed
                // time.
                waitData.timeData.deltaTime = elapsedTime - waitData.timeData.elapsedTime;
                waitData.timeData.elapsedTime = elapsedTime;

                bool predicateResult;

                try
                {
                    predicateResult = waitData.predicate(waitData.timeData);
                }
                catch (Exception ex)
                {
                    // A throwing predicate rejects only its own promise and is dropped; the other
                    // waits keep running.
                    waitData.pendingPromise.Reject(ex);
                    waiting.RemoveAt(i);
                    continue;
                }

                if (predicateResult)
                {
                    waitData.pendingPromise.Resolve();
                    waiting.RemoveAt(i);
                }
                else i++;
            }
        }
    }

    /// <summary>
    /// Per-wait state. timeData is reused across updates so deltaTime can be derived from the
    /// previous elapsed value.
    /// </summary>
    internal class PredicateWait
    {
        public Func<TimeData, bool> predicate;
        public float timeStarted;
        public IPendingPromise pendingPromise;
        public TimeData timeData;
    }
}
