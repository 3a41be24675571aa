/*
 * Wraps a UnityPromise's Coroutine in an outer coroutine run as a DPBaseTask, and settles the
 * promise when the outer coroutine resumes after yielding the inner one. The inner coroutine
 * reports failure by setting Error, so a null or empty Error resolves and anything else rejects
 * with a PromiseException.
 */
using System.Collections;
using DRATEREX.Base;

namespace DRATEREX.IAP.Promises
{
    public static class UnityPromiseRunner
    {
        /// <summary>
        /// Executes the specified UnityPromise in a separate Task.
        /// </summary>
        public static DPBaseTask Execute(UnityPromise unityPromise, bool autostart = true)
        {
            // autostart is passed straight to DPBaseTask, and when it is false, UnityPromise.Start
            // starts the task later.
            return new DPBaseTask(PromiseCoroutine(unityPromise), autostart);
        }
        
        static IEnumerator PromiseCoroutine(UnityPromise unityPromise)
        {
            yield return unityPromise.Coroutine;

            if (string.IsNullOrEmpty(unityPromise.Error))
            {
                unityPromise.Resolve();
            }
            else
            {
                unityPromise.Reject(new PromiseException(unityPromise.Error));
            }
        }
        
        /// <summary>
        /// Executes the specified UnityPromise in a separate Task.
        /// </summary>
        public static DPBaseTask Execute<T>(UnityPromise<T> unityPromise, bool autostart = true)
        {
            return new DPBaseTask(PromiseCoroutine(unityPromise), autostart);
        }

        static IEnumerator PromiseCoroutine<T>(UnityPromise<T> unityPromise)
        {
            // The generic version waits one extra step before yielding the wrapped coroutine, and
            // the non-generic one does not.
            yield return null;
            
            yield return unityPromise.Coroutine;

            if (string.IsNullOrEmpty(unityPromise.Error))
            {
                // Result is read only at this point, so the coroutine must set it before it
                // finishes.
                unityPromise.Resolve(unityPromise.Result);
            }
            else
            {
                unityPromise.Reject(new PromiseException(unityPromise.Error));
            }
        }
    }
}
