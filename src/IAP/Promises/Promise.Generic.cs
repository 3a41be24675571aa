/*
 * Keeps pending resolve and reject handlers in two lists that AddHandlers fills in pairs; Resolve
 * and Reject change the state once, take a snapshot of the lists, clear them, then run the
 * snapshot. Each Then or Catch overload creates a new result promise and registers a pair of
 * handlers that settle it, so a chain is a series of promises each waiting on the one before.
 * Exceptions thrown by handlers go to that result promise through AddHandlers and
 * InvokeRejectHandler. All and Race subscribe to every input and check CurState so that later
 * outcomes do not settle the result twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRATEREX.IAP.Promises
{
    /// <summary>
    /// Promise of a PromisedT value. Handlers added while it is pending run when it settles, in
    /// the order they were added; handlers added after it settled run at once. An exception thrown
    /// by a handler rejects the promise that the Then or Catch call returned.
    /// </summary>
    public class Promise<PromisedT> : IPromise<PromisedT>, IPendingPromise<PromisedT>, IRejectable, IPromiseInfo
    {
        #region Attributes

        /// <summary>
        /// Entries are wrapped by AddHandlers, so an exception from a user handler goes to its
        /// result promise rather than out of Resolve.
        /// </summary>
        private readonly List<Action<PromisedT>> _resolveHandlers = new List<Action<PromisedT>>();
        private readonly List<RejectHandler> _rejectHandlers = new List<RejectHandler>();
        /// <summary>
        /// Kept after settling so handlers added later still run with the same value or exception.
        /// </summary>
        private PromisedT _resolveValue;
        private Exception _rejectionException;

        #endregion

        #region Constructors

        public Promise()
        {
            CurState = PromiseState.Pending;
            Id = Promise.NextId();
        }

        #endregion

        #region Properties

        public int Id { get; private set; }

        public string Name { get; private set; }

        public PromiseState CurState { get; private set; }

        #endregion

        #region Settling

        /// <summary>
        /// Resolves the promise with the value and runs its resolve handlers. A promise settles
        /// only once: resolving or rejecting it again throws a PromiseException.
        /// </summary>
        public void Resolve(PromisedT value)
        {
            // Checked before any state changes, so a second settle throws while leaving the value
            // and the handlers as they were.
            CheckPending("resolve");
            _resolveValue = value;
            CurState = PromiseState.Resolved;

            // The snapshot and clear come before the handlers run: a handler that adds another
            // handler to this promise finds it Resolved and runs it directly, instead of changing
            // the list being iterated.
            var handlers = _resolveHandlers.ToArray();
            ClearHandlers();
            foreach (var handler in handlers)
            {
                handler(value);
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

            // The resolve handlers are cleared as well, since they can never run now.
            var handlers = _rejectHandlers.ToArray();
            ClearHandlers();
            foreach (var handler in handlers)
            {
                InvokeRejectHandler(handler, ex);
            }
        }

        #endregion

        #region Chaining

        public IPromise<PromisedT> WithName(string name)
        {
            Name = name;
            return this;
        }

        public void Done(Action<PromisedT> onResolved, Action<Exception> onRejected)
        {
            // Ending with Done() means a rejection from upstream or from either handler still
            // reaches PropagateUnhandledException.
            Then(onResolved, onRejected).Done();
        }

        public void Done(Action<PromisedT> onResolved)
        {
            Then(onResolved).Done();
        }

        public void Done()
        {
            // The promise returned by Catch is left unobserved; this is the end of the chain.
            Catch(ex => Promise.PropagateUnhandledException(this, ex));
        }

        /// <summary>
        /// Handles a rejection; the returned promise passes a resolved value on, and after a
        /// handled rejection it resolves with the default value.
        /// </summary>
        public IPromise<PromisedT> Catch(Action<Exception> onRejected)
        {
            var resultPromise = new Promise<PromisedT>();
            AddHandlers(resultPromise,
                value => resultPromise.Resolve(value),
                ex =>
                {
                    // If onRejected throws, InvokeRejectHandler rejects resultPromise with that
                    // exception, so the default-value Resolve is skipped.
                    onRejected(ex);
                    resultPromise.Resolve(default(PromisedT));
                });
            return resultPromise;
        }

        public IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, IPromise<ConvertedT>> onResolved)
        {
            return Then(onResolved, null);
        }

        public IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, IPromise<ConvertedT>> onResolved, Action<Exception> onRejected)
        {
            var resultPromise = new Promise<ConvertedT>();
            // resultPromise follows the promise that onResolved returns; if onResolved throws or
            // returns null, guardedResolve catches the exception and rejects resultPromise.
            AddHandlers(resultPromise,
                value => onResolved(value).Then(
                    converted => resultPromise.Resolve(converted),
                    ex => resultPromise.Reject(ex)),
                ex => HandleRejection(resultPromise, onRejected, ex));
            return resultPromise;
        }

        public IPromise Then(Func<PromisedT, IPromise> onResolved)
        {
            return Then(onResolved, null);
        }

        public IPromise Then(Func<PromisedT, IPromise> onResolved, Action<Exception> onRejected)
        {
            var resultPromise = new Promise();
            AddHandlers(resultPromise,
                value => onResolved(value).Then(() => resultPromise.Resolve(), ex => resultPromise.Reject(ex)),
                ex =>
                {
                    // Same rule as HandleRejection, but the non-generic result resolves with no
                    // value.
                    if (onRejected == null)
                    {
                        resultPromise.Reject(ex);
                        return;
                    }

                    onRejected(ex);
                    resultPromise.Resolve();
                });
            return resultPromise;
        }

        /// <summary>
        /// Runs the action and passes the same value on.
        /// </summary>
        public IPromise<PromisedT> Then(Action<PromisedT> onResolved)
        {
            return Then(onResolved, null);
        }

        public IPromise<PromisedT> Then(Action<PromisedT> onResolved, Action<Exception> onRejected)
        {
            var resultPromise = new Promise<PromisedT>();
            AddHandlers(resultPromise,
                value =>
                {
                    // A null onResolved is allowed here; the value still passes on unchanged.
                    if (onResolved != null)
                    {
                        onResolved(value);
                    }

                    resultPromise.Resolve(value);
                },
                ex => HandleRejection(resultPromise, onRejected, ex));
            return resultPromise;
        }

        /// <summary>
        /// Passes the value converted by transform on.
        /// </summary>
        public IPromise<ConvertedT> Then<ConvertedT>(Func<PromisedT, ConvertedT> transform)
        {
            var resultPromise = new Promise<ConvertedT>();
            // No rejection handler is taken, so a rejection passes straight through; an exception
            // from transform rejects resultPromise through guardedResolve.
            AddHandlers(resultPromise,
                value => resultPromise.Resolve(transform(value)),
                ex => resultPromise.Reject(ex));
            return resultPromise;
        }

        [Obsolete("Use Then instead")]
        public IPromise<ConvertedT> Transform<ConvertedT>(Func<PromisedT, ConvertedT> transform)
        {
            return Then(transform);
        }

        public IPromise<IEnumerable<ConvertedT>> ThenAll<ConvertedT>(Func<PromisedT, IEnumerable<IPromise<ConvertedT>>> chain)
        {
            // The explicit type argument selects the overload that waits for the returned promise,
            // not the one that treats it as a converted value.
            return Then<IEnumerable<ConvertedT>>(value => Promise<ConvertedT>.All(chain(value)));
        }

        public IPromise ThenAll(Func<PromisedT, IEnumerable<IPromise>> chain)
        {
            return Then(value => Promise.All(chain(value)));
        }

        public IPromise<ConvertedT> ThenRace<ConvertedT>(Func<PromisedT, IEnumerable<IPromise<ConvertedT>>> chain)
        {
            return Then<ConvertedT>(value => Promise<ConvertedT>.Race(chain(value)));
        }

        public IPromise ThenRace(Func<PromisedT, IEnumerable<IPromise>> chain)
        {
            return Then(value => Promise.Race(chain(value)));
        }

        #endregion

        #region Combining

        public static IPromise<IEnumerable<PromisedT>> All(params IPromise<PromisedT>[] promises)
        {
            return All((IEnumerable<IPromise<PromisedT>>) promises);
        }

        /// <summary>
        /// Resolves with every value, in the order of the given promises, once all have resolved
        /// (at once with none for an empty list); rejects with the first rejection.
        /// </summary>
        public static IPromise<IEnumerable<PromisedT>> All(IEnumerable<IPromise<PromisedT>> promises)
        {
            // The enumerable is evaluated once, so the count and the indices stay fixed even if it
            // is lazy.
            var promiseArray = promises.ToArray();
            var results = new PromisedT[promiseArray.Length];
            var resultPromise = new Promise<IEnumerable<PromisedT>>();
            var remaining = promiseArray.Length;

            if (remaining == 0)
            {
                resultPromise.Resolve(results);
                return resultPromise;
            }

            for (var i = 0; i < promiseArray.Length; i++)
            {
                // Each closure needs its own copy, because the loop variable is shared and would
                // equal Length by the time the handlers run, writing outside results.
                var index = i;
                promiseArray[i].Then(
                    value =>
                    {
                        // Example: with inputs A, B, C settling in the order C, A, B, remaining
                        // goes 3, 2, 1, 0 and A's value still lands in slot 0.
                        results[index] = value;
                        remaining--;
                        // The Pending check stops a late resolve from throwing PromiseException
                        // after an earlier rejection has already settled the result.
                        if (remaining == 0 && resultPromise.CurState == PromiseState.Pending)
                        {
                            resultPromise.Resolve(results);
                        }
                    },
                    ex =>
                    {
                        // Only the first rejection counts; later ones are ignored.
                        if (resultPromise.CurState == PromiseState.Pending)
                        {
                            resultPromise.Reject(ex);
                        }
                    });
            }

            return resultPromise;
        }

        public static IPromise<PromisedT> Race(params IPromise<PromisedT>[] promises)
        {
            return Race((IEnumerable<IPromise<PromisedT>>) promises);
        }

        /// <summary>
        /// Settles as the first of the promises to settle. At least one promise is needed.
        /// </summary>
        public static IPromise<PromisedT> Race(IEnumerable<IPromise<PromisedT>> promises)
        {
            var promiseArray = promises.ToArray();
            if (promiseArray.Length == 0)
            {
                // An empty race would never settle, so it fails at once instead.
                throw new InvalidOperationException("At least 1 input promise must be provided for Race");
            }

            var resultPromise = new Promise<PromisedT>();
            foreach (var promise in promiseArray)
            {
                promise.Then(
                    value =>
                    {
                        // The first input to settle wins, whether it resolves or rejects; the
                        // checks make every later outcome a no-op.
                        if (resultPromise.CurState == PromiseState.Pending)
                        {
                            resultPromise.Resolve(value);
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

        /// <summary>
        /// A handled rejection resolves the result promise with its default value, an unhandled
        /// one rejects it with the same exception.
        /// </summary>
        private static void HandleRejection<T>(Promise<T> resultPromise, Action<Exception> onRejected, Exception ex)
        {
            // With no handler, the exception propagates down the chain unchanged.
            if (onRejected == null)
            {
                resultPromise.Reject(ex);
                return;
            }

            // If onRejected throws, the caller's InvokeRejectHandler rejects resultPromise
            // instead, and this Resolve does not run.
            onRejected(ex);
            resultPromise.Resolve(default(T));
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
        private void AddHandlers(IRejectable resultPromise, Action<PromisedT> onResolved, Action<Exception> onRejected)
        {
            // Converts a throw from the handler into a rejection of the result promise, so one bad
            // handler fails only its own branch of the chain.
            Action<PromisedT> guardedResolve = value =>
            {
                try
                {
                    onResolved(value);
                }
                catch (Exception e)
                {
                    resultPromise.Reject(e);
                }
            };
            // Pairs the callback with the result promise, so InvokeRejectHandler knows which
            // promise to reject when the callback throws.
            var rejectHandler = new RejectHandler { callback = onRejected, rejectable = resultPromise };

            switch (CurState)
            {
                case PromiseState.Pending:
                    _resolveHandlers.Add(guardedResolve);
                    _rejectHandlers.Add(rejectHandler);
                    break;
                // A promise that has already settled runs the matching handler synchronously,
                // inside the Then or Catch call that added it.
                case PromiseState.Resolved:
                    guardedResolve(_resolveValue);
                    break;
                // Covers Rejected, because Pending and Resolved are handled above.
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
                // Called for both queued handlers and handlers added late, so an exception from a
                // reject callback always follows the same path.
                handler.rejectable.Reject(e);
            }
        }

        #endregion
    }
}
