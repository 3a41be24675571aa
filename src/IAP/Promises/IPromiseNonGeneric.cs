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

        /// <summary>
        /// Handles a rejection; the returned promise resolves once the handler has run.
        /// </summary>
        IPromise Catch(Action<Exception> onRejected);
        IPromise Then(Action onResolved);
        IPromise Then(Action onResolved, Action<Exception> onRejected);
    }
}
