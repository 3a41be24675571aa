using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DRATEREX.IAP.Promises
{
    /// <summary>
    /// Promise without a value. Handlers added while it is pending run when it settles, in the
    /// order they were added; handlers added after it settled run at once. An exception thrown by
    /// a handler rejects the promise that the Then or Catch call returned.
    /// </summary>
    public class Promise : IPromise, IPendingPromise, IPromiseInfo
    {
        #region Attributes

        /// <summary>
        /// Raised for a rejection that reaches Done() with no handler.
        /// </summary>
        public static event EventHandler<ExceptionEventArgs> UnhandledException;

        private static int _nextPromiseId;

        private readonly List<Action> _resolveHandlers = new List<Action>();
        private readonly List<RejectHandler> _rejectHandlers = new List<RejectHandler>();
        private Exception _rejectionException;

        #endregion

        #region Constructors

        public Promise()
        {
            CurState = PromiseState.Pending;
            Id = NextId();
        }

        #endregion

        #region Properties

        public int Id { get; private set; }

        public string Name { get; private set; }

        public PromiseState CurState { get; private set; }

        #endregion

        #region Settling

        /// <summary>
        /// Resolves the promise and runs its resolve handlers. A promise settles only once:
        /// resolving or rejecting it again throws a PromiseException.
        /// </summary>
        public void Resolve()
        {
            CheckPending("resolve");
            CurState = PromiseState.Resolved;

            var handlers = _resolveHandlers.ToArray();
            ClearHandlers();
            foreach (var handler in handlers)
            {
                handler();
            }
        }

        /// <summary>
        /// Rejects the promise with the exception and runs its reject handlers.
        /// </summary>
        public void Reject(Exception ex)
        {
            CheckPending("reject");
            _rejectionException = ex;
            CurState = PromiseState.Rejected;

            var handlers = _rejectHandlers.ToArray();
            ClearHandlers();
            foreach (var handler in handlers)
            {
                InvokeRejectHandler(handler, ex);
            }
        }

        #endregion

        #region Chaining

        public IPromise Catch(Action<Exception> onRejected)
        {
            var resultPromise = new Promise();
            AddHandlers(resultPromise,
                () => resultPromise.Resolve(),
                ex =>
                {
                    onRejected(ex);
                    resultPromise.Resolve();
                });
            return resultPromise;
        }

        public IPromise Then(Action onResolved)
        {
            return Then(onResolved, null);
        }

        public IPromise Then(Action onResolved, Action<Exception> onRejected)
        {
            var resultPromise = new Promise();
            AddHandlers(resultPromise,
                () =>
                {
                    if (onResolved != null)
                    {
                        onResolved();
                    }

                    resultPromise.Resolve();
                },
                ex => HandleRejection(resultPromise, onRejected, ex));
            return resultPromise;
        }

        #endregion

        #region Combining

        /// <summary>
        /// Resolves once every promise has resolved (at once for none) and rejects with the first
        /// rejection.
        /// </summary>
        public static IPromise All(IEnumerable<IPromise> promises)
        {
            var promiseArray = promises.ToArray();
            var resultPromise = new Promise();
            var remaining = promiseArray.Length;

            if (remaining == 0)
            {
                resultPromise.Resolve();
                return resultPromise;
            }

            foreach (var promise in promiseArray)
            {
                promise.Then(
                    () =>
                    {
                        remaining--;
                        if (remaining == 0 && resultPromise.CurState == PromiseState.Pending)
                        {
                            resultPromise.Resolve();
                        }
                    },
                    ex =>
                    {
                        if (resultPromise.CurState == PromiseState.Pending)
                        {
                            resultPromise.Reject(ex);
                        }
                    });
            }

            return resultPromise;
        }

        /// <summary>
        /// Settles as the first of the promises to settle. At least one promise is needed.
        /// </summary>
        public static IPromise Race(IEnumerable<IPromise> promises)
        {
            var promiseArray = promises.ToArray();
            if (promiseArray.Length == 0)
            {
                throw new InvalidOperationException("At least 1 input promise must be provided for Race");
            }

            var resultPromise = new Promise();
            foreach (var promise in promiseArray)
            {
                promise.Then(
                    () =>
                    {
                        if (resultPromise.CurState == PromiseState.Pending)
                        {
                            resultPromise.Resolve();
                        }
                    },
                    ex =>
                    {
                        if (resultPromise.CurState == PromiseState.Pending)
                        {
                            resultPromise.Reject(ex);
                        }
                    });
            }

            return resultPromise;
        }

        #endregion

        #region Internal

        internal static int NextId()
        {
            return Interlocked.Increment(ref _nextPromiseId);
        }

        /// <summary>
        /// Reports an unhandled rejection to the UnhandledException listeners, or to the log when
        /// nobody listens.
        /// </summary>
        internal static void PropagateUnhandledException(object sender, Exception ex)
        {
            var handler = UnhandledException;
            if (handler != null)
            {
                handler(sender, new ExceptionEventArgs(ex));
            }
            else
            {
                UnityEngine.Debug.LogWarning("Unhandled promise rejection: " + ex);
            }
        }

        /// <summary>
        /// Runs a rejection through the optional handler: a handled rejection resolves the result
        /// promise, an unhandled one rejects it with the same exception.
        /// </summary>
        private static void HandleRejection(Promise resultPromise, Action<Exception> onRejected, Exception ex)
        {
            if (onRejected == null)
            {
                resultPromise.Reject(ex);
                return;
            }

            onRejected(ex);
            resultPromise.Resolve();
        }

        private void CheckPending(string attempt)
        {
            if (CurState != PromiseState.Pending)
            {
                throw new PromiseException("Attempt to " + attempt + " a promise that is already " + CurState);
            }
        }

        private void ClearHandlers()
        {
            _resolveHandlers.Clear();
            _rejectHandlers.Clear();
        }

        /// <summary>
        /// Adds a pair of handlers, or runs the matching one at once when already settled. An
        /// exception thrown by either handler rejects the given result promise.
        /// </summary>
        private void AddHandlers(IRejectable resultPromise, Action onResolved, Action<Exception> onRejected)
        {
            Action guardedResolve = () =>
            {
                try
                {
                    onResolved();
                }
                catch (Exception e)
                {
                    resultPromise.Reject(e);
                }
            };
            var rejectHandler = new RejectHandler { callback = onRejected, rejectable = resultPromise };

            switch (CurState)
            {
                case PromiseState.Pending:
                    _resolveHandlers.Add(guardedResolve);
                    _rejectHandlers.Add(rejectHandler);
                    break;
                case PromiseState.Resolved:
                    guardedResolve();
                    break;
                default:
                    InvokeRejectHandler(rejectHandler, _rejectionException);
                    break;
            }
        }

        private static void InvokeRejectHandler(RejectHandler handler, Exception ex)
        {
            try
            {
                handler.callback(ex);
            }
            catch (Exception e)
            {
                handler.rejectable.Reject(e);
            }
        }

        #endregion
    }
}
