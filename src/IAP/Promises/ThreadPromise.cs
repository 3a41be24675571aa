using System;

namespace DRATEREX.IAP.Promises
{
    /// <summary>
    /// The promise-wrapper for a thread.
    /// The Action should be defined with the Action field, which is called when the thread execute.
    /// </summary>
    public class ThreadPromise : Promise
    {
        #region Attributes

        public readonly Action Action;                                                                       // The action to threaded execution.
        /// <summary>
        /// Set by Action to a non-empty string to reject; null or empty resolves.
        /// </summary>
        public string Error;                                                                            // The exception's message (null if no error occured).

        #endregion

        #region Constructors

        /// <summary>
        /// Work starts inside the constructor, so Action is assigned before Execute reads it.
        /// </summary>
        public ThreadPromise(Action action)
        {
            Action = action;
            ThreadPromiseRunner.Execute(this);
        }

        #endregion
    }

    /// <summary>
    /// The promise-wrapper for a thread.
    /// The Action should be defined with the Action field, which is called when the thread execute.
    /// </summary>
    public class ThreadPromise<T> : Promise<T>
    {
        #region Attributes

        public readonly Action Action;                                                                        // The action to threaded execution.
        public string Error;                                                                            // The exception's message (null if no error occured).
        /// <summary>
        /// Action must assign this before returning; it is read afterwards and passed to Resolve.
        /// </summary>
        public T Result;                                                                                // The result of the action.

        #endregion

        #region Constructors

        /// <summary>
        /// Same as the non-generic form: Action is stored first, then the work is started
        /// immediately.
        /// </summary>
        public ThreadPromise(Action action)
        {
            Action = action;
            ThreadPromiseRunner.Execute(this);
        }

        #endregion
    }
}
