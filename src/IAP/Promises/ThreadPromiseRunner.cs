/*
 * Runs a ThreadPromise's Action through DPBaseThreadManager.RunAsync, then settles the promise by
 * queuing Resolve or Reject through DPBaseThreadManager.QueueOnMainThread. An exception thrown by
 * the action rejects the promise with only its message. Otherwise the Error field, which the
 * action may set, decides the outcome, and the generic version resolves with the Result field.
 */
using System;
using DRATEREX.Base;

namespace DRATEREX.IAP.Promises
{
    public class ThreadPromiseRunner
    {
        /// <summary>
        /// Executes the specified ThreadPromise in a separate Task.
        /// </summary>
        public static void Execute(ThreadPromise threadPromise)
        {
            DPBaseThreadManager.RunAsync(GetPromiseTask(threadPromise));
        }

        /// <summary>
        /// Builds the body passed to RunAsync, which never settles the promise itself and only
        /// queues callbacks that do.
        /// </summary>
        static Action GetPromiseTask(ThreadPromise threadPromise)
        {
            return () =>
            {
                try
                {
                    threadPromise.Action();
                }
                catch (Exception e)
                {
                    // Only e.Message is kept, so the exception's type and stack trace are lost.
                    DPBaseThreadManager.QueueOnMainThread(() => threadPromise.Reject(new PromiseException(e.Message)));
                    // Returning here stops the success callback from also being queued, so the
                    // promise is settled just once.
                    return;
                }

                DPBaseThreadManager.QueueOnMainThread(() =>
                {
                    // Error is read in the queued callback after Action has returned, so null or
                    // "" resolves, while Error = "timeout" rejects with that text.
                    if (string.IsNullOrEmpty(threadPromise.Error))
                    {
                        threadPromise.Resolve();
                    }
                    else
                    {
                        threadPromise.Reject(new PromiseException(threadPromise.Error));
                    }
                });
            };
        }

        /// <summary>
        /// Executes the specified ThreadPromise in a separate Task.
        /// </summary>
        public static void Execute<T>(ThreadPromise<T> threadPromise)
        {
            DPBaseThreadManager.RunAsync(GetPromiseTask(threadPromise));
        }

        static Action GetPromiseTask<T>(ThreadPromise<T> threadPromise)
        {
            return () =>
            {
                try
                {
                    threadPromise.Action();
                }
                catch (Exception e)
                {
                    DPBaseThreadManager.QueueOnMainThread(() => threadPromise.Reject(new PromiseException(e.Message)));
                    return;
                }

                DPBaseThreadManager.QueueOnMainThread(() =>
                {
                    if (string.IsNullOrEmpty(threadPromise.Error))
                    {
                        // Result is read here, so Action must assign it before it returns.
                        threadPromise.Resolve(threadPromise.Result);
                    }
                    else
                    {
                        threadPromise.Reject(new PromiseException(threadPromise.Error));
                    }
                });
            };
        }
    }
}
