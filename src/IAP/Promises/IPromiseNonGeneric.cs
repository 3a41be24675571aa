using System;
using System.Collections.Generic;

namespace DRATEREX.IAP.Promises
{
    /// <summary>
    /// Chainable result of an asynchronous step that carries no value: it is resolved or rejected
    /// with an exception.
    /// </summary>
    public interface IPromise
    {
        IPromise WithName(string name);

        /// <summary>
        /// Done returns nothing and so ends a chain; a rejection that reaches it unhandled is
        /// reported through Promise.UnhandledException.
        /// </summary>
        void Done(Action onResolved, Action<Exception> onRejected);
        void Done(Action onResolved);
        void Done();

        /// <summary>
        /// Handles a rejection; the returned promise resolves once the handler has run.
        /// </summary>
        IPromise Catch(Action<Exception> onRejected);

        IPromise<ConvertedT> Then<ConvertedT>(Func<IPromise<ConvertedT>> onResolved);
        IPromise Then(Func<IPromise> onResolved);
        IPromise Then(Action onResolved);
        IPromise<ConvertedT> Then<ConvertedT>(Func<IPromise<ConvertedT>> onResolved, Action<Exception> onRejected);
        IPromise Then(Func<IPromise> onResolved, Action<Exception> onRejected);
        IPromise Then(Action onResolved, Action<Exception> onRejected);

        /// <summary>
        /// ThenAll waits for every promise the chain function returns; ThenRace settles with the
        /// first to settle.
        /// </summary>
        IPromise ThenAll(Func<IEnumerable<IPromise>> chain);
        IPromise<IEnumerable<ConvertedT>> ThenAll<ConvertedT>(Func<IEnumerable<IPromise<ConvertedT>>> chain);
        IPromise ThenRace(Func<IEnumerable<IPromise>> chain);
        IPromise<ConvertedT> ThenRace<ConvertedT>(Func<IEnumerable<IPromise<ConvertedT>>> chain);
    }
}
