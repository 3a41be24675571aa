/*
 * Declares the promise contracts: pending promises that can be resolved or rejected, the chaining
 * API, naming info, a timer that returns promises, and plain state, handler and time records.
 */
using System;
using System.Collections.Generic;

namespace ZenvoRix.Promises
{
    /// <summary>
    /// Both pending interfaces extend IRejectable, so either kind can be settled by Resolve or by
    /// Reject with an exception.
    /// </summary>
    public interface IPendingPromise : IRejectable
    {
        void Resolve();
    }

    public interface IPendingPromise<PromisedT> : IRejectable
    {
        void Resolve(PromisedT value);
    }

    public interface IPromiseInfo
    {
        int Id { get; }
        string Name { get; }
    }

    /// <summary>
    /// WaitFor takes seconds, while WaitUntil and WaitWhile take predicates over TimeData; Update
    /// is the member that takes a time step.
    /// </summary>
    public interface IPromiseTimer
    {
        IPromise WaitFor(float seconds);
        IPromise WaitUntil(Func<TimeData, bool> predicate);
        IPromise WaitWhile(Func<TimeData, bool> predicate);
        void Update(float deltaTime);
    }

    public interface IPromise<TPromised>
    {
        IPromise<TPromised> WithName(string name);
        void Done(Action<TPromised> onResolved, Action<Exception> onRejected);
        void Done(Action<TPromised> onResolved);
        void Done();
        IPromise<TPromised> Catch(Action<Exception> onRejected);
        /// <summary>
        /// The overloads differ by callback: one returning IPromise&lt;ConvertedT&gt; yields
        /// IPromise&lt;ConvertedT&gt;, one returning IPromise yields IPromise, and an Action keeps
        /// IPromise&lt;TPromised&gt;.
        /// </summary>
        IPromise<ConvertedT> Then<ConvertedT>(Func<TPromised, IPromise<ConvertedT>> onResolved);
        IPromise Then(Func<TPromised, IPromise> onResolved);
        IPromise<TPromised> Then(Action<TPromised> onResolved);
        IPromise<ConvertedT> Then<ConvertedT>(Func<TPromised, IPromise<ConvertedT>> onResolved, Action<Exception> onRejected);
        IPromise Then(Func<TPromised, IPromise> onResolved, Action<Exception> onRejected);
        IPromise<TPromised> Then(Action<TPromised> onResolved, Action<Exception> onRejected);
        IPromise<ConvertedT> Then<ConvertedT>(Func<TPromised, ConvertedT> transform);
        /// <summary>
        /// Marked Obsolete with a message, so each call compiles with a warning that points to the
        /// Then overload taking the same Func.
        /// </summary>
        [Obsolete("Use Then instead")]
        IPromise<ConvertedT> Transform<ConvertedT>(Func<TPromised, ConvertedT> transform);
        /// <summary>
        /// ThenAll yields IEnumerable&lt;ConvertedT&gt;, while ThenRace yields a single ConvertedT
        /// from the same kind of chain function.
        /// </summary>
        IPromise<IEnumerable<ConvertedT>> ThenAll<ConvertedT>(Func<TPromised, IEnumerable<IPromise<ConvertedT>>> chain);
        IPromise ThenAll(Func<TPromised, IEnumerable<IPromise>> chain);
        IPromise<ConvertedT> ThenRace<ConvertedT>(Func<TPromised, IEnumerable<IPromise<ConvertedT>>> chain);
        IPromise ThenRace(Func<TPromised, IEnumerable<IPromise>> chain);
    }

    public interface IRejectable
    {
        void Reject(Exception ex);
    }

    /// <summary>
    /// Pending is 0, so an unset field holds Pending.
    /// </summary>
    public enum PromiseState
    {
        Pending = 0,
        Rejected = 1,
        Resolved = 2
    }

    public struct RejectHandler
    {
        public Action<Exception> callback;
        public IRejectable rejectable;
    }

    public struct TimeData
    {
        public float elapsedTime;
        public float deltaTime;
    }
}
