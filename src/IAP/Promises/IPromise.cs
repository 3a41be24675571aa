/*
 * Declares a chainable contract for a value that settles later. Callers attach resolve and reject
 * callbacks, map the result to another type, or turn the result into a sequence of promises that
 * is merged into one combined result (ThenAll) or a single value (ThenRace).
 */
using System;
using System.Collections.Generic;

namespace DRATEREX.IAP.Promises {
    public interface IPromise<TPromised> {
        IPromise<TPromised> WithName(string name);

        /// <summary>
        /// Every Done overload returns void, so a Done call ends the chain; the overloads differ
        /// only in which callbacks are passed.
        /// </summary>
        void Done(Action<TPromised> onResolved, Action<Exception> onRejected);
        void Done(Action<TPromised> onResolved);
        void Done();

        IPromise<TPromised> Catch(Action<Exception> onRejected);
	    
        /// <summary>
        /// The Func overloads return a promise typed by what the callback returns, while the Action
        /// overloads keep TPromised.
        /// </summary>
        IPromise<ConvertedT> Then<ConvertedT>(Func<TPromised, IPromise<ConvertedT>> onResolved);
        IPromise Then(Func<TPromised, IPromise> onResolved);
        IPromise<TPromised> Then(Action<TPromised> onResolved);
        IPromise<ConvertedT> Then<ConvertedT>(Func<TPromised, IPromise<ConvertedT>> onResolved, Action<Exception> onRejected);
        IPromise Then(Func<TPromised, IPromise> onResolved, Action<Exception> onRejected);
        IPromise<TPromised> Then(Action<TPromised> onResolved, Action<Exception> onRejected);
        IPromise<ConvertedT> Then<ConvertedT>(Func<TPromised, ConvertedT> transform);

        /// <summary>
        /// Transform has the same signature as the Then overload just above, so a caller can switch
        /// by renaming the call.
        /// </summary>
        [Obsolete("Use Then instead")]
        IPromise<ConvertedT> Transform<ConvertedT>(Func<TPromised, ConvertedT> transform);

        IPromise<IEnumerable<ConvertedT>> ThenAll<ConvertedT>(Func<TPromised, IEnumerable<IPromise<ConvertedT>>> chain);
	    IPromise ThenAll(Func<TPromised, IEnumerable<IPromise>> chain);
        IPromise<ConvertedT> ThenRace<ConvertedT>(Func<TPromised, IEnumerable<IPromise<ConvertedT>>> chain);

        IPromise ThenRace(Func<TPromised, IEnumerable<IPromise>> chain);
    }
}
