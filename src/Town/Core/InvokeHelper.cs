using System;
using System.Collections;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Calls an action after a delay from code that has no MonoBehaviour of its own. The delayed
    /// calls run as coroutines on one hidden object in the active scene, so the calls of a scene
    /// that is left end with it (its objects are gone or pooled); the returned
    /// enumerator identifies the call for <see cref="CancelInvoke"/>.
    /// </summary>
    public static class InvokeHelper
    {
        private static InvokeHelperRunner runner;

        private static InvokeHelperRunner Runner
        {
            get
            {
                if (runner == null)
                {
                    GameObject runnerObject = new GameObject("InvokeHelper");
                    runner = runnerObject.AddComponent<InvokeHelperRunner>();
                }
                return runner;
            }
        }

        /// <summary>
        /// Runs the action once after delay seconds.
        /// </summary>
        public static IEnumerator Invoke(Action action, float delay)
        {
            IEnumerator routine = InvokeRoutine(action, delay);
            Runner.StartCoroutine(routine);
            return routine;
        }

        /// <summary>
        /// Runs the action with the given argument once after delay seconds.
        /// </summary>
        public static IEnumerator Invoke<T>(Action<T> action, T argument, float delay)
        {
            return Invoke(() => action(argument), delay);
        }

        /// <summary>
        /// Cancels a call that has not run yet; a null or finished call is ignored.
        /// </summary>
        public static void CancelInvoke(IEnumerator invoke)
        {
            if (invoke != null && runner != null)
            {
                runner.StopCoroutine(invoke);
            }
        }

        internal static IEnumerator InvokeRoutine(Action action, float delay)
        {
            if (delay > 0f)
            {
                yield return new WaitForSeconds(delay);
            }
            else
            {
                yield return null;
            }

            if (action != null)
            {
                action();
            }
        }
    }
}
