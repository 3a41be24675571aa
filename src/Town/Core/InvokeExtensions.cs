using System;
using System.Collections;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Delayed calls that run on a behaviour's own coroutines, so they stop with it.
    /// </summary>
    public static class InvokeExtensions
    {
        /// <summary>
        /// Runs the action once after delay seconds on this behaviour; keep the returned
        /// enumerator to stop the call with <see cref="StopIEnumerator"/>.
        /// </summary>
        public static IEnumerator Invoke(this MonoBehaviour behaviour, Action action, float delay)
        {
            IEnumerator routine = InvokeHelper.InvokeRoutine(action, delay);
            behaviour.StartCoroutine(routine);
            return routine;
        }

        /// <summary>
        /// Stops a call started with <see cref="Invoke"/>; null is ignored.
        /// </summary>
        public static void StopIEnumerator(this MonoBehaviour behaviour, IEnumerator routine)
        {
            if (routine != null && behaviour != null)
            {
                behaviour.StopCoroutine(routine);
            }
        }
    }
}
